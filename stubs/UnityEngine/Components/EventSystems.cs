// Stand-in for UnityEngine.EventSystems: the EventSystem holds the selected object; input
// modules and event data are types only.
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
    }

    public abstract class BaseInputModule : MonoBehaviour
    {
    }

    public class EventSystem : MonoBehaviour
    {
        GameObject selected;

        public GameObject currentSelectedGameObject
        {
            get { return selected; }
        }

        public BaseInputModule currentInputModule
        {
            get { return GetComponent<BaseInputModule>(); }
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            this.selected = selected;
        }
    }
}
