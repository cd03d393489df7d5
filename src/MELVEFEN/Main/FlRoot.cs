// The root of an Fl motion tree (a scene component): holds the tree's data, the objects built for it, and runs its motions.
using System.Collections.Generic;
using UnityEngine;

namespace MELVEFEN.Main
{
	public class FlRoot : MonoBehaviour
	{
		public FlRootParameter _parameter = new FlRootParameter();

		private readonly List<FlObjectBase> _objectList = new List<FlObjectBase>();
		private readonly Dictionary<GameObject, FlBase> _dataTable = new Dictionary<GameObject, FlBase>();
		private readonly List<FlMotion> _motionList = new List<FlMotion>();
		private bool _initialized;

		public FlRootParameter Parameter { get { Initialize(); return _parameter; } }

		public List<FlObjectBase> ObjectList { get { return _objectList; } }

		public Dictionary<GameObject, FlBase> DataTable { get { return _dataTable; } }

		// Scale of this tree on screen (its scale against the reference screen height the motions were made for).
		public float CurrentScreenScale
		{
			get { return transform.localScale.y * Screen.height / MELVEFEN.Main.Utility.FlUtility.FixViewHeight; }
		}

		void Awake()
		{
			Initialize();
			FlRootManager.Instance.AddRoot(this);
		}

		void OnDestroy()
		{
			if (FlRootManager.Exists)
			{
				FlRootManager.Instance.RemoveRoot(this);
			}
		}

		void Update()
		{
			float deltaTime = Time.deltaTime;
			for (int i = 0; i < _motionList.Count; i++)
			{
				_motionList[i].Update(deltaTime);
			}
		}

		// Builds the play data of the tree once: the root motion (its id in the parameter) on this object.
		private void Initialize()
		{
			if (_initialized)
			{
				return;
			}
			_initialized = true;
			var group = _parameter.MotionParameterGroup;
			if (group.MotionParameterList == null)
			{
				group.MotionParameterList = new List<FlMotionParameter>();
			}
			group.Initialize();
			var rootMotion = group.GetMotionParameter(_parameter.RootMotionID);
			if (rootMotion != null)
			{
				rootMotion.CreateData(null, this);
			}
		}

		public void Register(FlBase flBase)
		{
			flBase.SetRoot(this);
			if (flBase.GameObject != null)
			{
				_dataTable[flBase.GameObject] = flBase;
			}
			var motion = flBase as FlMotion;
			if (motion != null && !_motionList.Contains(motion))
			{
				_motionList.Add(motion);
			}
		}

		// The object built for gameObject; one is made (a motion for "MOT_" objects) when the data has none.
		public FlBase GetFlBase(GameObject gameObject, bool asMotion)
		{
			if (gameObject == null)
			{
				return null;
			}
			FlBase flBase;
			if (!_dataTable.TryGetValue(gameObject, out flBase))
			{
				flBase = (asMotion || gameObject.name.StartsWith("MOT_")) ? (FlBase)new FlMotion(gameObject, null, this) : new FlObject(gameObject);
				Register(flBase);
			}
			return flBase;
		}

		public void SetVisible(bool visible)
		{
			gameObject.SetActive(visible);
		}
	}
}
