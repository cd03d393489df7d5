// The data of one Fl motion tree: its motions (by id), the id of the root motion, the frame rate and the base size of null objects.
using System;
using UnityEngine;

namespace MELVEFEN.Main
{
	[Serializable]
	public class FlRootParameter
	{
		public FlMotionParameterGroup _motionParameterGroup = new FlMotionParameterGroup();
		public string _rootMotionID;
		public float _frameRate = 30f;
		// side of a null (empty) object in the authoring tool; hit areas are sized from it
		public float _baseNullSize = 100f;

		public FlMotionParameterGroup MotionParameterGroup { get { return _motionParameterGroup; } }

		public string RootMotionID { get { return _rootMotionID; } }

		public float BaseNullSize { get { return _baseNullSize; } }

		public float OneFrameTime { get { return 1f / Mathf.Max(1f, _frameRate); } }
	}
}
