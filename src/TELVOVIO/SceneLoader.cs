using System;
using System.Collections;
using UnityEngine;

namespace TELVOVIO.Engine
{
    // Loads scenes in the background; it outlives the scenes it loads to run their callbacks.
    public class SceneLoader : Singleton<SceneLoader>
    {
        private void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }

        // Starts loading the scene; p_onLoaded (may be null) runs once it is loaded and active.
        public static AsyncOperation LoadSceneAsync(string p_sceneName, Action p_onLoaded)
        {
            AsyncOperation operation = Application.LoadLevelAsync(p_sceneName);
            if (operation != null && p_onLoaded != null)
            {
                Instance.StartCoroutine(WaitLoaded(operation, p_onLoaded));
            }
            return operation;
        }

        private static IEnumerator WaitLoaded(AsyncOperation p_operation, Action p_onLoaded)
        {
            while (!p_operation.isDone)
            {
                yield return null;
            }
            p_onLoaded();
        }
    }
}
