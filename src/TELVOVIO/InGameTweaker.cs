/*
 * A key press in Update flips the shown flag and tells every listener. While the panel is shown,
 * OnGUI draws a label and a slider for each registered parameter and sends slider changes through
 * SetValue, which clamps the value and passes it to the parameter's handler. Parameters stay in
 * registration order and are found by trimmed name, so the first match wins.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace TELVOVIO.Engine
{
    // Live tuning panel: F1 shows or hides it; while shown, each registered parameter can be set
    // within its range and is written through its handler.
    public class InGameTweaker : Singleton<InGameTweaker>
    {
        public interface Listener
        {
            void onDisplayTweak();
            void onHideTweak();
        }

        public abstract class IValueHandler
        {
            /// <summary>
            /// The handler reads and writes the real setting; the tweaker itself stores no values.
            /// </summary>
            public abstract void setValue(float p_value);
            public abstract float getValue();
            // False: the value is shown with decimals.
            public abstract bool DisplayInt();
        }

        private class Param
        {
            public float min;
            public float max;
            public string name;
            public IValueHandler handler;
        }

        public KeyCode _ToggleKey = KeyCode.F1;

        private List<Listener> _Listeners = new List<Listener>();
        private List<Param> _Params = new List<Param>();
        private bool _bShown;

        public bool IsShown
        {
            get { return _bShown; }
        }

        public void RegisterListener(Listener p_listener)
        {
            if (!_Listeners.Contains(p_listener))
            {
                _Listeners.Add(p_listener);
            }
        }

        public void UnregisterListener(Listener p_listener)
        {
            _Listeners.Remove(p_listener);
        }

        public void RegisterParam(float p_min, float p_max, string p_name, IValueHandler p_handler)
        {
            // Duplicate names are not rejected. SetValue, and so the slider of a later duplicate,
            // always reaches the first parameter with that trimmed name.
            _Params.Add(new Param { min = p_min, max = p_max, name = p_name, handler = p_handler });
        }

        // Sets a parameter (by name, spaces around it ignored) while the panel is shown: the value is
        // clamped to the parameter's range. Returns false when hidden or the name is unknown.
        public bool SetValue(string p_name, float p_value)
        {
            Param param = Find(p_name);
            if (!_bShown || param == null)
            {
                return false;
            }
            param.handler.setValue(Mathf.Clamp(p_value, param.min, param.max));
            return true;
        }

        private Param Find(string p_name)
        {
            foreach (Param param in _Params)
            {
                if (param.name.Trim() == p_name.Trim())
                {
                    return param;
                }
            }
            return null;
        }

        private void Update()
        {
            if (Input.GetKeyDown(_ToggleKey))
            {
                _bShown = !_bShown;
                // Listeners are called on a copy of the list, so they can unregister during the
                // callback.
                foreach (Listener listener in _Listeners.ToArray())
                {
                    if (_bShown)
                    {
                        listener.onDisplayTweak();
                    }
                    else
                    {
                        listener.onHideTweak();
                    }
                }
            }
        }

        private void OnGUI()
        {
            if (!_bShown)
            {
                return;
            }
            float y = 10f;
            foreach (Param param in _Params)
            {
                float value = param.handler.getValue();
                // Whole-number display truncates toward zero: 2.9 shows "2", -2.9 shows "-2".
                // Otherwise two decimals with a dot, so 0.5 shows "0.50".
                GUI.Label(new Rect(10f, y, 300f, 20f), param.name + ": " + (param.handler.DisplayInt() ? ((int)value).ToString() : value.ToString("0.00", CultureInfo.InvariantCulture)));
                float newValue = GUI.HorizontalSlider(new Rect(320f, y + 5f, 200f, 20f), value, param.min, param.max);
                // The slider already keeps values within min and max, and SetValue clamps again.
                if (newValue != value)
                {
                    SetValue(param.name, newValue);
                }
                // Each parameter takes a 25-pixel row.
                y += 25f;
            }
        }
    }
}
