using UnityEngine;

namespace TELVOVIO.Engine
{
    // One live instance of T: the one in the scene, or a new GameObject carrying it when there is none.
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T s_instance;

        public static T Instance
        {
            get
            {
                if (s_instance == null)
                {
                    s_instance = (T)FindObjectOfType(typeof(T));
                    if (s_instance == null)
                    {
                        s_instance = new GameObject(typeof(T).Name).AddComponent<T>();
                    }
                }
                return s_instance;
            }
        }
    }
}
