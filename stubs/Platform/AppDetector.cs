// Stand-in for the host's AppDetector: launching the other app (Djinn House) or proposing to install it.
using UnityEngine;

namespace TELVOVIO.Engine
{
    public static class AppDetector
    {
        public static void LaunchOrProposeInstallDjinnHouse()
        {
            Debug.Log("AppDetector: Djinn House would be launched, or its install proposed");
            Application.Quit();
        }
    }
}
