// Stand-in for Unity's UIBehaviour (UnityEngine.EventSystems): the base of the UI components. Nothing is drawn.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
    }
}
