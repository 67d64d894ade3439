// Stand-in for Unity's UI Outline effect (UnityEngine.UI): a Shadow drawn on four sides in Unity; here only its values.
namespace UnityEngine.UI
{
    public class Outline : Shadow
    {
    }
}
