// Stand-in for Unity's Canvas (UnityEngine): the root of a UI tree; only enabled is used. Nothing is drawn.
namespace UnityEngine
{
    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
    }
}
