// Describes one object of a motion: its name and, once built, its scene object and the object its children hang under.
using System;
using UnityEngine;

namespace MELVEFEN.Main
{
	[Serializable]
	public class FlObjectParameterBase
	{
		public string _objectName;

		[NonSerialized] public string _gameObjectName;
		[NonSerialized] public GameObject _targetGameObject;
		[NonSerialized] public GameObject _attachGameObject;

		public string ObjectName { get { return _objectName; } set { _objectName = value; } }

		public virtual void Initialize()
		{
			_gameObjectName = _objectName;
		}

		// Creates (or finds, when the scene already has it) the object under parentObject.
		public virtual void CreateHierarchy(FlRoot root, GameObject parentObject)
		{
			string name = string.IsNullOrEmpty(_gameObjectName) ? _objectName : _gameObjectName;
			Transform existing = (parentObject != null) ? parentObject.transform.FindChild(name) : null;
			_targetGameObject = (existing != null) ? existing.gameObject : new GameObject(name);
			if (parentObject != null)
			{
				_targetGameObject.transform.parent = parentObject.transform;
			}
			_attachGameObject = _targetGameObject;
		}

		// Editor-only data: the built object is found again under the parent motion's object.
		public virtual void CreateEditorData(FlMotion parentMotion)
		{
			if (_targetGameObject == null && parentMotion != null && parentMotion.GameObject != null)
			{
				string name = string.IsNullOrEmpty(_gameObjectName) ? _objectName : _gameObjectName;
				Transform found = parentMotion.GameObject.transform.FindChild(name);
				_targetGameObject = (found != null) ? found.gameObject : null;
				_attachGameObject = _targetGameObject;
			}
		}

		public virtual void CreateData(FlMotion parentMotion)
		{
			CreateEditorData(parentMotion);
		}
	}
}
