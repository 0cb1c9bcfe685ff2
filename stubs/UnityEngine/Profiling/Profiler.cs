// Stand-in for the Unity engine (not rebuilt): the profiler's memory query, answered from the managed heap.
namespace UnityEngine.Profiling
{
	public static class Profiler
	{
		public static long GetRuntimeMemorySizeLong(Object o) => o is null ? 0 : System.GC.GetTotalMemory(false) / 1000;
	}
}
