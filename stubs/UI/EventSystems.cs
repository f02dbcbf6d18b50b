// Stand-in for Unity UI's event system (UnityEngine.EventSystems): the current EventSystem and its
// selection, the event data, and the handler interfaces that scripts implement.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Enabled event systems sit in a static list whose first is current; Handlers.Execute sends an
    /// event to an active object's enabled handlers, reporting their exceptions.
    /// </summary>
    public abstract class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> systems = new List<EventSystem>();
        [NonSerialized] GameObject selected;
        [NonSerialized] bool selecting;

        public static EventSystem current => systems.FirstOrDefault(s => s != null);
        public GameObject currentSelectedGameObject => selected;
        internal bool alreadySelecting => selecting;

        /// <summary>Selects an object and sends OnSelect to its ISelectHandler components.</summary>
        public void SetSelectedGameObject(GameObject selected)
        {
            if (selecting)
            {
                Debug.LogError("Attempting to select " + selected + "while already selecting an object.");
                return;
            }
            selecting = true;
            try
            {
                if (selected == this.selected) return;
                // No OnDeselect reaches the old selection here, unlike Unity, which sends it to
                // the old selection before sending OnSelect.
                this.selected = selected;
                Handlers.Execute<ISelectHandler>(selected, h => h.OnSelect(new BaseEventData(this)));
            }
            finally { selecting = false; }
        }

        protected virtual void OnEnable() { if (!systems.Contains(this)) systems.Add(this); }
        protected virtual void OnDisable() => systems.Remove(this);
    }

    public class BaseEventData
    {
        internal readonly EventSystem system;
        public BaseEventData(EventSystem eventSystem) { system = eventSystem; }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 delta { get; set; }
    }

    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }

    /// <summary>Sends an event to the handlers on an active object, as the engine's ExecuteEvents does; their exceptions are logged.</summary>
    internal static class Handlers
    {
        internal static bool Execute<T>(GameObject target, Action<T> call)
        {
            if (target == null || !target.activeInHierarchy) return false;
            T[] handlers = target.GetComponents<T>().Where(h => !(h is Behaviour b) || b.isActiveAndEnabled).ToArray();
            foreach (T h in handlers)
            {
                try { call(h); }
                catch (Exception e) { Engine.Report(e); }
            }
            return handlers.Length > 0;
        }
    }
}
