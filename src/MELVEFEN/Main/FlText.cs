// A text object of an Fl motion tree.
using UnityEngine;

namespace MELVEFEN.Main
{
	public class FlText : FlObjectBase
	{
		public FlText(GameObject gameObject) : base(gameObject) {}
	}
}
