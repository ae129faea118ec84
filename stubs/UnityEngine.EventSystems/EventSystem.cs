// Stand-in for the Unity UI event system (UnityEngine.EventSystems): EventSystem, UIBehaviour, event data and handler interfaces.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }

    public class EventSystem : UIBehaviour
    {
        static EventSystem s_Current;
        GameObject m_Selected;

        public static EventSystem current
        {
            get { return s_Current != null ? s_Current : null; }
            set { s_Current = value; }
        }

        public GameObject currentSelectedGameObject
        {
            get { return m_Selected; }
        }

        void OnEnable()
        {
            if (s_Current == null)
            {
                s_Current = this;
            }
        }

        void OnDisable()
        {
            if (s_Current == this)
            {
                s_Current = null;
            }
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            m_Selected = selected;
        }

        // No pointer hovers over the stand-in's UI.
        public bool IsPointerOverGameObject()
        {
            return false;
        }
    }

    public class BaseEventData
    {
        protected readonly EventSystem m_EventSystem;

        public BaseEventData(EventSystem eventSystem)
        {
            m_EventSystem = eventSystem;
        }

    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton
        {
            Left = 0,
            Right = 1,
            Middle = 2
        }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        public InputButton button { get; set; }
    }

    public interface IEventSystemHandler
    {
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface ISubmitHandler : IEventSystemHandler
    {
        void OnSubmit(BaseEventData eventData);
    }
}
