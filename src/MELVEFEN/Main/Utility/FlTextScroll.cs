// A text that scrolls from a start position to an end position (looping) inside its frame.
using UnityEngine;

namespace MELVEFEN.Main.Utility
{
	public class FlTextScroll : FlInputUIBase
	{
		/// <summary>
		/// The speed is in world units per second, because the distance is measured between world
		/// positions.
		/// </summary>
		private const float ScrollSpeed = 60f;
		private const float WaitTime = 1f;

		private Transform _text;
		private Transform _start;
		private Transform _end;
		private float _time;

		public FlTextScroll(FlRoot root, GameObject rootObject, Camera camera, string motionPath, string hitAreaObjectPath, string textPath, string startPath, string endPath)
			: base(root, rootObject, camera, motionPath, hitAreaObjectPath)
		{
			// Matches the first descendant, inactive ones included, whose name starts with
			// textPath.
			_text = FindByPrefix(rootObject, textPath);
			_start = FlUtility.Find<Transform>(rootObject, startPath, false);
			_end = FlUtility.Find<Transform>(rootObject, endPath, false);
			ResetScroll();
		}

		public void ResetScroll()
		{
			_time = 0f;
			if (_text != null && _start != null)
			{
				_text.position = _start.position;
			}
		}

		// Waits at the start, moves at a fixed speed to the end, waits there and starts again.
		public override void Update(bool update = true)
		{
			base.Update(update);
			if (!update || _text == null || _start == null || _end == null)
			{
				return;
			}
			_time += Time.deltaTime;
			// The distance is measured again every frame, so moving the start or end markers
			// changes the path.
			float distance = Vector3.Distance(_start.position, _end.position);
			float moveTime = distance / ScrollSpeed;
			// Example: with a distance of 120, moveTime is 2 s; t stays 0 until 1 s, reaches 1 at
			// 3 s, and the scroll resets after 4 s. Max keeps a zero distance from dividing by
			// zero.
			float t = Mathf.Clamp01((_time - WaitTime) / Mathf.Max(0.0001f, moveTime));
			_text.position = Vector3.Lerp(_start.position, _end.position, t);
			if (_time > WaitTime * 2f + moveTime)
			{
				ResetScroll();
			}
		}

		private static Transform FindByPrefix(GameObject rootObject, string prefix)
		{
			if (rootObject == null)
			{
				return null;
			}
			foreach (var child in rootObject.GetComponentsInChildren<Transform>(true))
			{
				if (child.name.StartsWith(prefix))
				{
					return child;
				}
			}
			return null;
		}
	}
}
