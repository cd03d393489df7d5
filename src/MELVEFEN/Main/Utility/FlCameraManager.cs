/*
 * Keeps a list of cameras without duplicates and purges destroyed ones. Every add or remove
 * rebuilds the list through _tempList, keeping only entries that are not null by Unity's equality,
 * which also treats destroyed cameras as null. OptimizeAll runs the same purge on demand.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections.Generic;
using MELVEFEN.Common;

namespace MELVEFEN.Main.Utility
{
	public class FlCameraManager
	{
		private List<Camera> _cameraList;
		private List<Camera> _tempList;

		public FlCameraManager()
		{
			_cameraList = new List<Camera>();
			_tempList = new List<Camera>();
		}

		public List<Camera> CameraList { get { return _cameraList; } }

		public void AddObject(Camera targetCamera)
		{
			if(ExistObject(targetCamera)) return;

			_cameraList.Add(targetCamera);

			Optimize();
		}

		public bool ExistObject(Camera targetCamera)
		{
			foreach(Camera camera in _cameraList)
			{
				// Unity's overloaded == is used, so a null target matches any destroyed camera
				// still listed.
				if(camera == targetCamera) return true;
			}

			return false;
		}

		public void RemoveObject(Camera targetCamera)
		{
			if(!ExistObject(targetCamera)) return;

			_cameraList.Remove(targetCamera);

			Optimize();
		}

		public void OptimizeAll()
		{
			Optimize();
		}

		/// <summary>
		/// Rebuilds in place and keeps the order, so CameraList always returns the same list
		/// object.
		/// </summary>
		private void Optimize()
		{
			_tempList.Clear();

			foreach(Camera camera in _cameraList)
			{
				if(camera == null) continue;

				_tempList.Add(camera);
			}

			_cameraList.Clear();

			foreach(Camera camera in _tempList)
			{
				_cameraList.Add(camera);
			}

			_tempList.Clear();
		}
	}
}
