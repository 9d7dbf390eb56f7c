// Stand-in for the billing host's booster shop pop-up: nothing is paid here, so the shop closes unbought.
using UnityEngine;

namespace TELVOVIO.Engine
{
    public static class PopupBooster
    {
        public static void ShowBooster(string type, EventDelegate onBought, EventDelegate onClosed)
        {
            Debug.Log("PopupBooster: " + type + " offered, not bought");
            onClosed.Execute();
        }
    }
}
