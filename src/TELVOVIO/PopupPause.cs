using System;
using UnityEngine;

namespace TELVOVIO.Engine
{
    // The pause pop-up: Toggle opens it, or closes the open one and runs the callback it was opened with.
    public class PopupPause : Singleton<PopupPause>
    {
        // The pop-up's panel (set in the scene).
        public GameObject m_popup;

        private bool _bOpen;
        private Action _OnClosed;

        public static bool isOpen
        {
            get { return Instance._bOpen; }
        }

        public static void Toggle(Action p_onClosed)
        {
            PopupPause popup = Instance;
            if (!popup._bOpen)
            {
                popup._OnClosed = p_onClosed;
                popup.SetOpen(true);
                return;
            }
            Action onClosed = popup._OnClosed;
            popup._OnClosed = null;
            popup.SetOpen(false);
            if (onClosed != null)
            {
                onClosed();
            }
        }

        private void SetOpen(bool p_open)
        {
            _bOpen = p_open;
            if (m_popup != null)
            {
                m_popup.SetActive(p_open);
            }
        }
    }
}
