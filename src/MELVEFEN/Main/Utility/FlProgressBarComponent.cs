/*
 * Builds an FlProgressBar from the base object's root and game object when Create runs, and
 * releases it on Release. Create stops when _exist is false or a bar already exists, so repeated
 * calls build it only once.
 */
using UnityEngine;
using MELVEFEN.MIKOMI;

namespace MELVEFEN.Main.Utility
{
	public class FlProgressBarComponent : FlComponentBase
	{
		private FlProgressBar _progressBar;

		public FlProgressBarComponent()
		{
		}

		public FlProgressBar ProgressBar { get { return _progressBar; } }

		protected override void Create()
		{
			base.Create();

			if(!_exist) return;
			if(_progressBar != null) return;

			_progressBar = new FlProgressBar(_objectBase.Root, _objectBase.GameObject, "MOT_", 0f, 100f);

			DebugValue();
		}

		protected override void Release()
		{
			base.Release();

			if(_progressBar != null)
			{
				_progressBar.Release();
				_progressBar = null;
			}

			// Clearing _exist makes a later Create stop at its _exist check unless base.Create
			// sets it again.
			_exist = false;
		}

		protected override void DebugValue()
		{
		}
	}
}
