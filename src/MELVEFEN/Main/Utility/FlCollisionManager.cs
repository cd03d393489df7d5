// Keeps the Fl roots whose objects can be touched and finds the objects under a screen position.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace MELVEFEN.Main.Utility
{
	public class FlCollisionManager
	{
		private readonly List<FlRoot> _roots = new List<FlRoot>();

		public void AddRoot(FlRoot root)
		{
			if (root != null && !_roots.Contains(root))
			{
				_roots.Add(root);
			}
		}

		// Drops the roots that were destroyed.
		public void OptimizeAll()
		{
			_roots.RemoveAll(r => r == null);
		}

		// The Fl objects whose hit area is under screenPosition, nearest first (seen through every camera).
		public List<FlObjectBase> GetFirstHitObject(Vector3 screenPosition)
		{
			var colliderObjects = new Dictionary<Collider, FlObjectBase>();
			foreach (var root in _roots.Where(r => r != null && r.gameObject.activeInHierarchy))
			{
				foreach (var flBase in root.DataTable.Values)
				{
					var obj = flBase as FlObjectBase;
					if (obj != null && obj.Collider != null && obj.Collider.enabled && !colliderObjects.ContainsKey(obj.Collider))
					{
						colliderObjects.Add(obj.Collider, obj);
					}
				}
			}
			var hits = new List<KeyValuePair<float, FlObjectBase>>();
			foreach (var camera in Camera.allCameras)
			{
				foreach (var hit in Physics.RaycastAll(camera.ScreenPointToRay(screenPosition)))
				{
					FlObjectBase obj;
					if (hit.collider != null && colliderObjects.TryGetValue(hit.collider, out obj) && hits.All(h => h.Value != obj))
					{
						hits.Add(new KeyValuePair<float, FlObjectBase>(hit.distance, obj));
					}
				}
			}
			return hits.OrderBy(h => h.Key).Select(h => h.Value).ToList();
		}
	}
}
