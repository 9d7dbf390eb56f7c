using System;
using UnityEngine;

namespace TELVOVIO.Engine
{
    // The tutorial screen shown before a run: it stays up until the player's next tap.
    public class TutorialScreenActions : Singleton<TutorialScreenActions>
    {
        private const string c_seenKey = "TutorialSeen";

        // The screen's panel (set in the scene).
        public GameObject m_screen;

        private bool _bShowing;
        private Action _OnEnded;

        public static bool isTutorialShowing
        {
            get { return Instance._bShowing; }
        }

        // Shows the tutorial and calls p_onStarted; the next tap hides it and calls p_onEnded.
        // With p_onlyOnce, a player who has already seen it gets p_onStarted and p_onEnded at once.
        public static void ShowTutorial(Action p_onStarted, Action p_onEnded, bool p_onlyOnce)
        {
            if (p_onlyOnce && PlayerPrefs.GetInt(c_seenKey, 0) == 1)
            {
                p_onStarted();
                p_onEnded();
                return;
            }
            PlayerPrefs.SetInt(c_seenKey, 1);
            Instance._OnEnded = p_onEnded;
            Instance.SetShown(true);
            p_onStarted();
        }

        // Hides the tutorial without ending it: its end callback is dropped.
        public static void DisableTutorial()
        {
            Instance._OnEnded = null;
            Instance.SetShown(false);
        }

        private void SetShown(bool p_shown)
        {
            _bShowing = p_shown;
            if (m_screen != null)
            {
                m_screen.SetActive(p_shown);
            }
        }

        private void Update()
        {
            if (_bShowing && (Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)))
            {
                Action onEnded = _OnEnded;
                _OnEnded = null;
                SetShown(false);
                onEnded();
            }
        }
    }
}
