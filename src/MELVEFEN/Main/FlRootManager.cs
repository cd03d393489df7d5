// Keeps every Fl root of the scene and the frame's delta time; finds the Fl object built for a scene object.
using System.Collections.Generic;
using UnityEngine;

namespace MELVEFEN.Main
{
	public class FlRootManager : FlMonoSingleton<FlRootManager>
	{
		public float _currentDeltaTime;

		private readonly List<FlRoot> _roots = new List<FlRoot>();

		public static bool Exists { get; private set; }

		public override void OnInitialize()
		{
			base.OnInitialize();
			Exists = true;
		}

		public override void OnFinalize()
		{
			base.OnFinalize();
			Exists = false;
		}

		void Update()
		{
			_currentDeltaTime = Time.deltaTime;
		}

		public void AddRoot(FlRoot root)
		{
			if (!_roots.Contains(root))
			{
				_roots.Add(root);
			}
		}

		public void RemoveRoot(FlRoot root)
		{
			_roots.Remove(root);
		}

		// The Fl object of gameObject, from the nearest root above it.
		public T GetFlBaseFromGameObject<T>(GameObject gameObject) where T : FlBase
		{
			if (gameObject == null)
			{
				return null;
			}
			var root = gameObject.GetComponentInParent<FlRoot>();
			return (root != null) ? root.GetFlBase(gameObject, typeof(T) == typeof(FlMotion)) as T : null;
		}
	}
}
