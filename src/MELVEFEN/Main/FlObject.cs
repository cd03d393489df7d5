// A plain object (no timeline of its own) of an Fl motion tree.
using UnityEngine;

namespace MELVEFEN.Main
{
	public class FlObject : FlObjectBase
	{
		public FlObject(GameObject gameObject) : base(gameObject) {}
	}
}
