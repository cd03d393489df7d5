/*
 * Memory figures for the debug page: runtime memory held by the loaded objects of a type, and the
 * process and managed-heap sizes (with the peak) taken by GCCalcMemory.
 */
using System;
using System.Diagnostics;

namespace Cute
{
	public class MemoryCalculation : UnityEngine.MonoBehaviour
	{
		private long _totalMemorySize;
		private long _peakMemorySize;
		private long _monoHeapSize;
		private long _monoUsedSize;

		/// <summary>
		/// Collection counts per generation, as a line for the debug page.
		/// </summary>
		public string memInfo { get; private set; }

		/// <summary>
		/// Bytes of runtime memory used by all loaded objects of the type.
		/// </summary>
		public uint GetObjectMemory(Type type)
		{
			long size = 0;
			UnityEngine.Object[] objects = UnityEngine.Resources.FindObjectsOfTypeAll(type);
			for (int i = 0; i < objects.Length; i++) {
				size += UnityEngine.Profiling.Profiler.GetRuntimeMemorySize(objects[i]);
			}
			return (uint)size;
		}

		/// <summary>
		/// Collects garbage, then takes the process memory (keeping the peak) and the managed heap.
		/// </summary>
		public void GCCalcMemory()
		{
			_monoUsedSize = GC.GetTotalMemory(true);
			_monoHeapSize = GC.GetGCMemoryInfo().HeapSizeBytes;
			_totalMemorySize = Process.GetCurrentProcess().PrivateMemorySize64;
			if (_totalMemorySize > _peakMemorySize) {
				_peakMemorySize = _totalMemorySize;
			}
			memInfo = "GC count: " + GC.CollectionCount(0) + " / " + GC.CollectionCount(1) + " / " + GC.CollectionCount(2) + "\n";
		}

		public long GetTotalMemorySize() { return _totalMemorySize; }
		public long GetPeakMemorySize() { return _peakMemorySize; }
		public long GetMonoHeapSize() { return _monoHeapSize; }
		public long GetMonoUsedSize() { return _monoUsedSize; }
	}
}
