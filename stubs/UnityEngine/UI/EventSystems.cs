// Stand-in for Unity's UnityEngine.EventSystems: the UI base component, the event system (no pointer is
// ever over the UI here: the start calls handlers itself) and the pointer handler interfaces.
namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour
    {
        // The first enabled EventSystem, as in Unity: when it is disabled the next enabled one takes over.
        static readonly System.Collections.Generic.List<EventSystem> s_enabled = new System.Collections.Generic.List<EventSystem>();
        public static EventSystem current
        {
            get { return s_enabled.Count > 0 ? s_enabled[0] : null; }
            set { s_enabled.Remove(value); if (value != null) s_enabled.Insert(0, value); }
        }

        protected virtual void OnEnable() { s_enabled.Add(this); }
        protected virtual void OnDisable() { s_enabled.Remove(this); }

        public bool IsPointerOverGameObject() => false;
    }

    public class BaseEventData { }
    public class PointerEventData : BaseEventData { }

    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
}
