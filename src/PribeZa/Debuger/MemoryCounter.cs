/*
 * Samples Unity's reserved and allocated memory and the managed heap size, at most once per second
 * of real time, and formats them as megabytes.
 */
using System;
using UnityEngine;

namespace PribeZa.Debuger
{
    public class MemoryCounter
    {
        /// <summary>
        /// Turns bytes into megabytes: 2097152 bytes times this gives 2.0.
        /// </summary>
        public const float MEMORY_DIVIDER = 1F / (1024F * 1024F);

        /// <summary>
        /// Starting at -10 lets the first Update sample at once. After that, Update returns false
        /// until a full second of real time has passed since the last sample.
        /// </summary>
        float preTime = -10f;
        float interval = 1f;

        public uint totalReserved = 0;
        public uint allocated = 0;
        public long monoMemory = 0;

        public MemoryCounter()
        {
        }

        public bool Update(int updateInterval)
        {
            if (Time.realtimeSinceStartup - preTime < interval)
                return false;

            preTime = Time.realtimeSinceStartup;

            totalReserved = UnityEngine.Profiler.GetTotalReservedMemory();
            allocated = UnityEngine.Profiler.GetTotalAllocatedMemory();
            monoMemory = System.GC.GetTotalMemory(false);
            return true;
        }

        public override string ToString()
        {
            return "MEM(TOTAL):" + ((float)totalReserved * MEMORY_DIVIDER) + "MB\n" + "MEM(ALLOC):" + ((float)allocated * MEMORY_DIVIDER) + "MB\n" +
                "MEM(MONO):" + ((float)monoMemory * MEMORY_DIVIDER) + "MB";
        }
    }
}
