// Shared by the DOTween and HOTween stand-ins (no library of its own): the loop arithmetic of a
// tween's time, the 0..1 position inside a loop, and one step of a sequence through its loops.
using System;

namespace Stubs
{
    internal static class TweenTime
    {
        // The time of all loops: none for an empty loop, endless for loops < 0.
        public static float FullDuration(float loopDuration, int loops)
        {
            if (loopDuration <= 0f) return 0f;
            return loops < 0 ? float.PositiveInfinity : loopDuration * Math.Max(loops, 1);
        }

        // Splits a total time into the loop index and the time inside that loop.
        public static void LoopAt(float t, float loopDuration, int loops, out int loop, out float local)
        {
            if (loopDuration <= 0f)
            {
                loop = 0;
                local = 0f;
                return;
            }
            if (loops >= 0 && t >= FullDuration(loopDuration, loops))
            {
                loop = Math.Max(loops, 1) - 1;
                local = loopDuration;
                return;
            }
            loop = (int)(t / loopDuration);
            local = t - loop * loopDuration;
        }

        // The 0..1 position inside the loop at time t (backwards on the odd loops of a yoyo); 1 for an empty loop.
        public static float Progress(float t, float loopDuration, int loops, bool yoyo)
        {
            if (loopDuration <= 0f) return 1f;
            int loop;
            float local;
            LoopAt(t, loopDuration, loops, out loop, out local);
            float progress = local / loopDuration;
            if (yoyo && loop % 2 == 1) progress = 1f - progress;
            return progress;
        }

        // A sequence at time t: on entering a new loop it finishes the last one (to its end, or its start
        // on a yoyo's way back) and, going forward, rewinds its items; then moves them to the time inside the loop.
        public static void SequenceApply(float t, float loopDuration, int loops, bool yoyo, ref int currentLoop,
            Action<float> moveTo, Action rewindItems)
        {
            int loop;
            float local;
            LoopAt(t, loopDuration, loops, out loop, out local);
            bool backwards = yoyo && loop % 2 == 1;
            if (loop != currentLoop)
            {
                if (currentLoop >= 0 && loop > currentLoop)
                    moveTo(yoyo && currentLoop % 2 == 1 ? 0f : loopDuration);
                currentLoop = loop;
                if (!backwards) rewindItems();
            }
            moveTo(backwards ? loopDuration - local : local);
        }
    }
}
