/*
 * Holds an Inspector-editable list of shaders and defines no behaviour itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShaderCommonList : MonoBehaviour {
	
	public List<Shader> PreloadShaders = new List<Shader> ();
}
