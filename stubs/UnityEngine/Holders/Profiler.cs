// Stand-in for UnityEngine.Profiling.Profiler: the managed size of an object's fields, as a plain estimate.
using System.Reflection;

namespace UnityEngine.Profiling
{
	public static class Profiler
	{
		public static long GetRuntimeMemorySize(Object o)
		{
			if (o == null) return 0;
			return 16 + 8 * o.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Length;
		}
	}
}
