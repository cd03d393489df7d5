/*
 * Asset base class that exposes a serialized identifier string through ID.
 */
using UnityEngine;

namespace MELVEFEN.Main
{
	public class FlScriptableObject : ScriptableObject
	{
		public string _id;
		public string ID { get { return _id; } set { _id = value; } }
	
	}
}
