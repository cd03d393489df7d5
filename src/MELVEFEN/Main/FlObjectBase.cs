// An object of an Fl motion tree; it may carry a hit area (a collider on its scene object).
using UnityEngine;

namespace MELVEFEN.Main
{
	public class FlObjectBase : FlBase
	{
		public FlObjectBase(GameObject gameObject) : base(gameObject) {}

		public Collider Collider
		{
			get { return GameObject != null ? GameObject.GetComponent<Collider>() : null; }
		}

		public FlObjectParameterBase ObjectParameter { get; private set; }

		public FlMotion ParentMotion { get; private set; }

		public virtual void CreateEditorData(FlObjectParameterBase parameter, FlMotion parentMotion)
		{
			ObjectParameter = parameter;
			ParentMotion = parentMotion;
			if (parentMotion != null)
			{
				SetRoot(parentMotion.Root);
			}
		}

		public virtual void CreateData(FlObjectParameterBase parameter, FlMotion parentMotion)
		{
			CreateEditorData(parameter, parentMotion);
		}
	}
}
