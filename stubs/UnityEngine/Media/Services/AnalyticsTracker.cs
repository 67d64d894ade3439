// Stand-in for Unity Analytics' AnalyticsTracker (UnityEngine.Analytics): the analytics service is not rebuilt; TriggerEvent only logs the event's name.
namespace UnityEngine.Analytics
{
    public class AnalyticsTracker : MonoBehaviour
    {
        public void TriggerEvent()
        {
            Debug.Log("Analytics event: " + gameObject.name);
        }
    }
}
