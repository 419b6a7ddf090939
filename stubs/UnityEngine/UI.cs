// Stand-in for UnityEngine.UI.Button (Unity's UI): a component that raises onClick when clicked; nothing
// is drawn. Written from src's callers (GMCharacter, GMMount use it as a field type).
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour, IPointerClickHandler
    {
        public class ButtonClickedEvent
        {
            readonly List<Action> m_Listeners = new List<Action>();

            public void AddListener(Action call) { m_Listeners.Add(call); }
            public void RemoveListener(Action call) { m_Listeners.Remove(call); }
            public void RemoveAllListeners() { m_Listeners.Clear(); }

            public void Invoke()
            {
                foreach (Action call in m_Listeners.ToArray()) call();
            }
        }

        readonly ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return m_OnClick; } }

        public bool interactable { get; set; } = true;

        /// <summary>Clicks when the button is interactable, enabled and on an active GameObject.</summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (interactable && enabled && gameObject.activeInHierarchy) m_OnClick.Invoke();
        }
    }
}
