/*
 * Keeps the sources it paused in a list so that UnPauseAudioSource resumes only those. Sources
 * that were already paused or stopped stay as they were, and a second pause call adds nothing,
 * since nothing is still playing.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TELVOVIO.Engine
{
    // Pauses every playing sound of the scene, and resumes those it paused.
    public class AudioSourceManager : Singleton<AudioSourceManager>
    {
        private List<AudioSource> _Paused = new List<AudioSource>();

        public void PauseAudioSource()
        {
            foreach (AudioSource source in FindObjectsOfType<AudioSource>())
            {
                if (source.isPlaying)
                {
                    source.Pause();
                    _Paused.Add(source);
                }
            }
        }

        public void UnPauseAudioSource()
        {
            foreach (AudioSource source in _Paused)
            {
                // A source destroyed since the pause compares equal to null under Unity and is
                // skipped.
                if (source != null)
                {
                    source.UnPause();
                }
            }
            _Paused.Clear();
        }
    }
}
