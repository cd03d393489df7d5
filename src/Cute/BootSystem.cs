/*
 * The component on the _System root. It keeps that root across scene loads and, once the root's
 * other components have woken, registers itself in Toolbox, which tells the boot code that the
 * framework system is up.
 */
using UnityEngine;

namespace Cute
{
	public class BootSystem : MonoBehaviour
	{
		private void Awake()
		{
			DontDestroyOnLoad(gameObject);
		}

		private void Start()
		{
			Toolbox.BootSystem = this;
			Debug.Log("_System: BootSystem ready");
		}

		private void OnDestroy()
		{
			if (Toolbox.BootSystem == this) {
				Toolbox.BootSystem = null;
			}
		}
	}
}
