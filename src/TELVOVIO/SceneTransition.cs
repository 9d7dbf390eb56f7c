using UnityEngine;

namespace TELVOVIO.Engine
{
    // Fades the screen out, then lets the scene load it was handed activate.
    public class SceneTransition : MonoBehaviour
    {
        public float _FadeDuration = 0.5f;
        public Color _FadeColor = Color.black;

        private AsyncOperation _Operation;
        private float _fTime;

        // The scene load to activate at the end of the fade; it is held until then.
        public AsyncOperation Operation
        {
            get { return _Operation; }
            set
            {
                _Operation = value;
                _fTime = 0f;
                if (_Operation != null)
                {
                    _Operation.allowSceneActivation = false;
                }
            }
        }

        private void Update()
        {
            if (_Operation == null)
            {
                return;
            }
            _fTime += Time.deltaTime;
            Color cover = _FadeColor;
            cover.a = Mathf.Clamp01(_fTime / _FadeDuration);
            GraphicsUtilities.CoverScreenWithColor(cover);
            if (_fTime >= _FadeDuration)
            {
                _Operation.allowSceneActivation = true;
            }
        }
    }
}
