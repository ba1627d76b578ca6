/*
 * Averages frames per second over windows of updateInterval seconds. The caller runs Update once
 * per frame and reads current only after Update returns true.
 */
using UnityEngine;

namespace PribeZa.Debuger
{
    public class FPSCounter
    {
        public float current;

        float accum = 0f;
        float timeleft;
        float delta;
        public float updateInterval = 0.5f;
        int frames = 100;

        public FPSCounter()
        {
            timeleft = updateInterval;
        }

        public bool Update()
        {
            delta = Time.deltaTime;
            timeleft -= delta;
            // Each frame adds its own rate scaled by game speed: at timeScale 1 and a 0.02 s frame
            // it adds 50.
            accum += Time.timeScale / delta;
            ++frames;

            if (timeleft <= 0f)
            {
                current = accum / (float)frames;
                timeleft = updateInterval;
                accum = 0f;
                frames = 0;
                return true;
            }

            return false;
        }
    }
}
