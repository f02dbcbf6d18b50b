// The host's side of the UI stand-in: what the player's mouse would do on the UI through the
// input module (click, hover, drag, submit).
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace StandIn
{
    public static partial class Host
    {
        /// <summary>A pointer click: selects the nearest clickable control (Button or Toggle) on the object or
        /// its parents and presses it (onClick; a toggle flips). Nothing when inactive or not interactable.</summary>
        public static void Click(GameObject target)
        {
            for (Transform t = target != null ? target.transform : null; t != null; t = t.parent)
            {
                Selectable[] controls = t.gameObject.GetComponents<Selectable>().Where(s => s.HandlesClick && s.isActiveAndEnabled).ToArray();
                if (controls.Length == 0) continue;
                foreach (Selectable s in controls)
                {
                    if (!s.IsPressable) continue;
                    try
                    {
                        EventSystem es = EventSystem.current;
                        if (es != null && !es.alreadySelecting) es.SetSelectedGameObject(s.gameObject);
                        s.Press();
                    }
                    catch (Exception e) { Engine.Report(e); }
                }
                return;
            }
        }

        public static void PointerEnter(GameObject target)
            => Handlers.Execute<IPointerEnterHandler>(target, h => h.OnPointerEnter(new PointerEventData(EventSystem.current)));
        public static void PointerExit(GameObject target)
            => Handlers.Execute<IPointerExitHandler>(target, h => h.OnPointerExit(new PointerEventData(EventSystem.current)));
        public static void Drag(GameObject target, Vector2 delta)
            => Handlers.Execute<IDragHandler>(target, h => h.OnDrag(new PointerEventData(EventSystem.current) { delta = delta }));
        /// <summary>The submit button on an object (a selected button's press; also any ISubmitHandler there).</summary>
        public static void Submit(GameObject target)
            => Handlers.Execute<ISubmitHandler>(target, h => h.OnSubmit(new BaseEventData(EventSystem.current)));
    }
}
