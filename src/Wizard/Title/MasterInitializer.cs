/*
 * Requests a master-data refresh. It then waits frame by frame, in a coroutine on the supplied
 * MonoBehaviour, until the master data reports loaded. It never cancels, and it never finishes if
 * loading does not complete.
 */
using System.Collections;
using UnityEngine;

namespace Wizard.Title
{
	public class MasterInitializer : ITitleProc
	{
		private MonoBehaviour m_coroutineObj;
		
		public MasterInitializer(MonoBehaviour coroutineObj)
		{
			m_coroutineObj = coroutineObj;
		}
		
		public bool IsFinished { get; private set; }
		public bool IsCanceled { get { return false; } }
		
		public void Start()
		{
			m_coroutineObj.StartCoroutine(Refresh());
		}
		
		private IEnumerator Refresh()
		{
			Data.Master.Refresh();
			
			while (!Data.Master.isMasterDataLoaded)
			{
				yield return null;
			}
			
			IsFinished = true;
		}
	}
}
