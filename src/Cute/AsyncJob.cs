/*
 * Runs queued jobs, coroutines or plain actions, on a fixed number of worker coroutines hosted by
 * a MonoBehaviour, all pulling from one shared first-in-first-out list. Cancel sets a shared flag
 * so workers run each queued unit's cancel action instead of its job, until they reach a
 * terminator unit that Cancel appends and that clears the flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

namespace Cute
{
	public class AsyncJob
	{
		private class Unit
		{
			public object action;
			public Action cancelAction;

			public Unit(object action, Action cancelAction)
			{
				this.action = action;
				this.cancelAction = cancelAction;
			}
		}

		private List<Unit> jobList = new List<Unit>();	
		private int num;
		private MonoBehaviour mono;

		private bool isCancel = false;

		public AsyncJob(MonoBehaviour mono, int num)
		{
			this.mono = mono;
			this.num = num;
		}

		public void Add(IEnumerator enumerator)
		{
			jobList.Add(new Unit(enumerator, null));
		}

		public void Add(IEnumerator enumerator, Action calcelAction)
		{
			jobList.Add(new Unit(enumerator, calcelAction));

		}

		public void Add(Action action)
		{
			jobList.Add(new Unit(action, null));
		}

		public void Add(Action action, Action calcelAction)
		{
			jobList.Add(new Unit(action, calcelAction));
		}


		public void Cancel()
		{
			isCancel = true;
			// The terminator clears the flag whether it is run as action or cancel action, so
			// units added after Cancel run normally.
			Add(new Action(CancelTerminator), new Action(CancelTerminator));
		}

		public void CancelTerminator()
		{
			isCancel = false;
		}

		/// <summary>
		/// Each call starts num more workers, which never exit on their own.
		/// </summary>
		public void Start()
		{
			for (int i = 0; i < num; ++i)
			{
				mono.StartCoroutine(MicroThread());
			}
		}

		private IEnumerator MicroThread()
		{
			while (true)
			{
				if (jobList.Count <= 0)
				{
					yield return null;
					continue;
				}

				Unit unit = jobList[0];
				jobList.RemoveAt(0);

				if (isCancel)
				{
					if (unit.cancelAction != null)
					{
						unit.cancelAction();
					}
				}
				else {
					if (unit.action is IEnumerator)
					{
						// The worker waits for this coroutine to finish before taking the next
						// unit, while plain actions run inline, so one worker may drain several
						// actions in a single frame.
						yield return mono.StartCoroutine((IEnumerator)unit.action);
					}
					else if (unit.action is Action)
					{
						((Action)unit.action).Invoke();
					}
				}
			}
		}


	}

}
