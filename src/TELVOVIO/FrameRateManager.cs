using UnityEngine;

namespace TELVOVIO.Engine
{
    // Samples the frame rate once per call; AverageFrameRate is the mean over the samples.
    public class FrameRateManager : Singleton<FrameRateManager>
    {
        private float _fFrameRateSum;
        private int _iSampleCount;

        public float AverageFrameRate
        {
            get { return _iSampleCount == 0 ? 0f : _fFrameRateSum / _iSampleCount; }
        }

        public void OnUpdate()
        {
            if (Time.deltaTime > 0f)
            {
                _fFrameRateSum += 1f / Time.deltaTime;
                _iSampleCount++;
            }
        }
    }
}
