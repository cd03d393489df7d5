// Base of everything placed in an Fl motion tree: its scene object and the root it belongs to.
using UnityEngine;

namespace MELVEFEN.Main
{
	public class FlBase
	{
		public FlBase(GameObject gameObject)
		{
			GameObject = gameObject;
		}

		public GameObject GameObject { get; protected set; }

		public FlRoot Root { get; protected set; }

		public int LayerIndex
		{
			get { return GameObject != null ? GameObject.layer : 0; }
		}

		public void SetRoot(FlRoot root)
		{
			Root = root;
		}
	}
}
