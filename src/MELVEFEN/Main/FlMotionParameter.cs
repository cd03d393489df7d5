// A motion's timeline data: its id, frame rate and labels (name, first frame, frame count) and the objects it holds.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MELVEFEN.Main
{
	[Serializable]
	public class FlMotionParameter
	{
		[Serializable]
		public class LabelParameter
		{
			public string _name;
			public int _startFrame;
			public int _frameCount;
		}

		public string _id;
		public List<LabelParameter> _labelList = new List<LabelParameter>();
		public List<FlObjectParameter> _objectParameterList = new List<FlObjectParameter>();

		public string ID { get { return _id; } }

		public List<LabelParameter> LabelList { get { return _labelList; } }

		public void Initialize()
		{
			foreach (var objectParameter in _objectParameterList)
			{
				objectParameter.Initialize();
			}
		}

		public bool ExistLabel(string name)
		{
			return GetLabel(name) != null;
		}

		public LabelParameter GetLabel(string name)
		{
			return _labelList.Find(l => l._name == name);
		}

		public void CreateHierarchy(FlRoot root, GameObject parentObject)
		{
			foreach (var objectParameter in _objectParameterList)
			{
				objectParameter.CreateHierarchy(root, parentObject);
			}
		}

		// Builds the play data of this motion under parent: a motion object for it, and its objects' data.
		public FlMotion CreateData(FlObjectBase parent, FlRoot root)
		{
			var motion = CreateMotion(parent, root);
			foreach (var objectParameter in _objectParameterList)
			{
				objectParameter.CreateData(motion);
			}
			return motion;
		}

		public FlMotion CreateEditorData(FlObjectBase parent, FlRoot root)
		{
			var motion = CreateMotion(parent, root);
			foreach (var objectParameter in _objectParameterList)
			{
				objectParameter.CreateEditorData(motion);
			}
			return motion;
		}

		private FlMotion CreateMotion(FlObjectBase parent, FlRoot root)
		{
			var motion = new FlMotion(parent != null ? parent.GameObject : root.gameObject, this, root);
			motion.ParentObject = parent;
			root.Register(motion);
			return motion;
		}
	}
}
