/*
 * Wraps one AudioSource, found or added on first use, and a clip array. Every play, stop and
 * volume call goes through GetCurrentAudioSource, so no AudioSource needs to be set up beforehand.
 */
using UnityEngine;

namespace TELVOVIO.Engine
{
    // A sound: an AudioSource and the clips it can play.
    public class SoundElement : MonoBehaviour
    {
        public AudioClip[] _Clips = new AudioClip[0];

        private AudioSource _Source;

        public AudioSource GetCurrentAudioSource()
        {
            if (_Source == null)
            {
                _Source = GetComponent<AudioSource>();
                if (_Source == null)
                {
                    _Source = gameObject.AddComponent<AudioSource>();
                }
            }
            return _Source;
        }

        // Plays one of the clips, picked at random.
        public void Play()
        {
            // Random.Range with int arguments excludes the upper bound, so three clips give index
            // 0, 1 or 2; zero or one clip always gives 0.
            Play(_Clips.Length > 1 ? Random.Range(0, _Clips.Length) : 0);
        }

        public void Play(int p_index)
        {
            AudioSource source = GetCurrentAudioSource();
            // An out-of-range index, including 0 on an empty array, keeps the current clip and
            // still plays it.
            if (p_index >= 0 && p_index < _Clips.Length)
            {
                source.clip = _Clips[p_index];
            }
            source.Play();
        }

        public void Stop()
        {
            GetCurrentAudioSource().Stop();
        }

        public int GetClipCount()
        {
            return _Clips.Length;
        }

        public void SetVolume(float p_volume)
        {
            GetCurrentAudioSource().volume = p_volume;
        }
    }
}
