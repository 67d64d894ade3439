// Stand-in for Unity's MaskableGraphic (UnityEngine.UI): the base of Text and Image. Nothing is masked or drawn.
namespace UnityEngine.UI
{
    public abstract class MaskableGraphic : Graphic
    {
    }
}
