// Stand-in for UnityEngine.EventSystems.EventSystem (current system, drag threshold, pointer-over test), written from what src/ calls.
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        private static readonly List<EventSystem> enabledSystems = new List<EventSystem>();

        public int pixelDragThreshold = 10;

        public static EventSystem current
        {
            get
            {
                enabledSystems.RemoveAll(s => s == null);
                // Gives the latest enabled system; Unity gives the earliest.
                return enabledSystems.Count > 0 ? enabledSystems[enabledSystems.Count - 1] : null;
            }
        }

        void OnEnable()
        {
            enabledSystems.Remove(this);
            enabledSystems.Add(this);
        }

        void OnDisable()
        {
            enabledSystems.Remove(this);
        }

        /// <summary>
        /// Hit-tests every Graphic; Unity uses the input module's raycasts.
        /// </summary>
        public bool IsPointerOverGameObject()
        {
            Vector2 point = Input.mousePosition;
            foreach (Graphic g in FindObjectsOfType<Graphic>())
            {
                if (g.Raycast(point))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
