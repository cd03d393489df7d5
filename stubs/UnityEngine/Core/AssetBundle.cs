// Stand-in for UnityEngine.AssetBundle: a downloaded file is a bundle of one asset, its bytes. A text asset loaded
// from it carries those bytes under the asked name; art types get the engine's blank placeholder.
using System;
using System.IO;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		byte[] m_Bytes;

		public static AssetBundle LoadFromFile(string path)
		{
			if (!File.Exists(path)) return null;
			return new AssetBundle { m_Bytes = File.ReadAllBytes(path), name = Path.GetFileNameWithoutExtension(path) };
		}

		public Object LoadAsset(string name, Type type)
		{
			if (m_Bytes == null) return null;
			if (type == null || type.IsAssignableFrom(typeof(TextAsset))) return new TextAsset(m_Bytes, name);
			return Resources.Placeholder(type, name + "@" + this.name);
		}

		public void Unload(bool unloadAllLoadedObjects) { m_Bytes = null; }
	}
}
