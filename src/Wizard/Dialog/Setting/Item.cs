/*
 * Base for settings rows, so any row accepts change callbacks and separator toggling.
 */
using UnityEngine;

namespace Wizard.Dialog.Setting
{
	public abstract class Item : MonoBehaviour
	{
		protected Item()
		{
		}

		public abstract void AddChangeCallback( EventDelegate.Callback callback );
		public abstract void SetActive_SeparatorLine( bool isActive );
	}
}
