using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace TELVOVIO.Engine
{
    // Debug box: keeps the latest value registered under each name and shows them while displayed.
    public class InGameDebugLog : Singleton<InGameDebugLog>
    {
        // A text value for RegisterValue.
        public class StringDebugValue
        {
            private string _Value;

            public StringDebugValue(string p_value)
            {
                _Value = p_value;
            }

            public override string ToString()
            {
                return _Value;
            }
        }

        public bool _bDisplayDebug = false;

        private List<string> _Names = new List<string>();
        private Dictionary<string, string> _Values = new Dictionary<string, string>();

        public void RegisterValue<T>(string p_name, T p_value)
        {
            if (!_Values.ContainsKey(p_name))
            {
                _Names.Add(p_name);
            }
            _Values[p_name] = Convert.ToString(p_value, CultureInfo.InvariantCulture);
        }

        // The lines the box shows, "name: value", in the order the names first came.
        public string DisplayText
        {
            get
            {
                StringBuilder text = new StringBuilder();
                foreach (string name in _Names)
                {
                    text.Append(name).Append(": ").Append(_Values[name]).Append('\n');
                }
                return text.ToString();
            }
        }

        private void OnGUI()
        {
            if (_bDisplayDebug)
            {
                GUI.Box(new Rect(10f, 10f, 300f, 20f * _Names.Count + 10f), DisplayText);
            }
        }
    }
}
