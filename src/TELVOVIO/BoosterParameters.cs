using UnityEngine;

namespace TELVOVIO.Engine
{
    // Parameter asset a game derives to tune its boosters.
    public abstract class BoosterParameters : ScriptableObject
    {
    }
}
