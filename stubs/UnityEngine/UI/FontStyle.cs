// Stand-in for Unity's FontStyle (UnityEngine): the styles a UI Text can take.
namespace UnityEngine
{
    public enum FontStyle
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        BoldAndItalic = 3
    }
}
