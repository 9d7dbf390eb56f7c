using UnityEngine;

namespace TELVOVIO.Engine
{
    // Root of the maker's game scripts: a MonoBehaviour with nothing added yet.
    public class BaseMonoBehaviour : MonoBehaviour
    {
    }
}
