/*
 * Runs ParallelJob actions off the main thread. AddJob hands the job to a .NET thread-pool worker,
 * which calls ParallelJob.Run; callers poll the job's isDone. An action that throws is logged and
 * leaves isDone false, as ParallelJob documents.
 */
using System;
using System.Threading;
using UnityEngine;

namespace Cute
{
	public class LeanThreadPool
	{
		private static readonly LeanThreadPool instance = new LeanThreadPool();

		public static LeanThreadPool Instance
		{
			get { return instance; }
		}

		public void AddJob(ParallelJob job)
		{
			ThreadPool.QueueUserWorkItem(_ =>
			{
				try
				{
					job.Run();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			});
		}
	}
}
