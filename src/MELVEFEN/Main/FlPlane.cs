// An image (textured quad) object of an Fl motion tree.
using UnityEngine;

namespace MELVEFEN.Main
{
	public class FlPlane : FlObjectBase
	{
		public FlPlane(GameObject gameObject) : base(gameObject) {}
	}
}
