// Stand-in for the billing host's BoosterManager: boosters are bought, so none is selected unless a test selects one.
using System.Collections.Generic;
using UnityEngine;

namespace TELVOVIO.Engine
{
    public class BoosterManager : Singleton<BoosterManager>
    {
        private HashSet<string> m_selected = new HashSet<string>();

        void Awake()
        {
            // The shop's choice lasts from the menu into the run.
            DontDestroyOnLoad(gameObject);
        }

        public bool IsSelected(string name)
        {
            return m_selected.Contains(name);
        }

        // For tests only: marks the booster as bought and selected for the run.
        public void Select(string name)
        {
            m_selected.Add(name);
        }
    }
}
