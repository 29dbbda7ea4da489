// Stand-in for Unity's UnityEngine.EventSystems: the UI base component, the event system (no pointer is
// ever over the UI here: the start calls handlers itself) and the pointer handler interfaces.
namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour
    {
        // Set while an EventSystem component is enabled, as in Unity.
        public static EventSystem current { get; set; }

        protected virtual void OnEnable() { current = this; }
        protected virtual void OnDisable() { if (current == this) current = null; }

        public bool IsPointerOverGameObject() => false;
    }

    public class BaseEventData { }
    public class PointerEventData : BaseEventData { }

    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
}
