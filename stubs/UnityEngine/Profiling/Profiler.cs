// Stand-in for the Unity engine (UnityEngine.Profiling.Profiler): memory figures of the .NET runtime's
// garbage-collected heap (bytes).
using System;

namespace UnityEngine.Profiling {
	public static class Profiler {
		public static long GetMonoHeapSizeLong() { return GC.GetGCMemoryInfo().HeapSizeBytes; }
		public static long GetMonoUsedSizeLong() { return GC.GetTotalMemory(false); }
		public static long GetTotalAllocatedMemoryLong() { return GC.GetTotalMemory(false); }
		public static long GetTotalReservedMemoryLong() { return GC.GetGCMemoryInfo().TotalCommittedBytes; }
		public static long GetTotalUnusedReservedMemoryLong() { return Math.Max(0L, GetTotalReservedMemoryLong() - GetTotalAllocatedMemoryLong()); }
	}
}
