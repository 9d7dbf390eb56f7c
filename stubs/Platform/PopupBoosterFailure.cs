// Stand-in for the billing host's revive pop-up: nothing is paid here, so the revive offer is declined.
using System;
using UnityEngine;

namespace TELVOVIO.Engine
{
    public static class PopupBoosterFailure
    {
        public static void Toggle(Action onRevive, Action onDecline)
        {
            Debug.Log("PopupBoosterFailure: revive offered, declined");
            onDecline();
        }
    }
}
