// Stand-in for the host's AppDetector: launching the maker's other app, or proposing to install it.
using UnityEngine;

namespace TELVOVIO.Engine
{
    public static class AppDetector
    {
        public static void LaunchOrProposeInstallDjinnHouse()
        {
            Debug.Log("AppDetector: the other app would be launched, or its install proposed");
            Application.Quit();
        }
    }
}
