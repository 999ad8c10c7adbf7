/*
 * Measures average frame rate over fixed time windows. Update adds each frame's instantaneous
 * rate, scaled by Time.timeScale, and at the end of a window stores the mean in CurrentFPS and
 * starts a new window.
 */
using com.selrilio.core.services;
using commons.services;
using UnityEngine;

namespace unity.uCommons.services
{
    public class FramerateStatService : Service, Updatable
    {
        public const float DEFAULT_UPDATE_INTERVAL = 0.5f;

        private float _updateInterval;
        private float _accum = 0.0f;
        private int _frames = 0;
        private float _timeleft; 
        private float _fps;

        public FramerateStatService(float updateInterval = DEFAULT_UPDATE_INTERVAL)
        {
            _updateInterval = updateInterval;
        }

        public void Update(float deltaTime)
        {
            // _timeleft starts at 0, so the very first Update closes a one-frame window;
            // CurrentFPS reads 0 until then.
            _timeleft -= deltaTime;
            _accum += Time.timeScale / deltaTime;
            ++_frames;
            
            // Interval ended - compute fps and start new interval
            if (_timeleft <= 0.0)
            {
                // Example: 25 frames of 0.02 s at timeScale 1 each add 50, giving 1250 / 25 = 50
                // fps for a 0.5 s window.
                _fps = _accum / _frames;
                _timeleft = _updateInterval;
                _accum = 0.0f;
                _frames = 0;
            }
        }

        public float CurrentFPS
        {
            get { return _fps; }
        }
    }
}
