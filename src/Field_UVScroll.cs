/*
 * Gives this renderer its own copy of its material and writes ScrollSpeed into _ScrollSpeed at
 * start and on every later re-enable.
 */
using UnityEngine;

public class Field_UVScroll : MonoBehaviour {

	public float ScrollSpeed;
	private Renderer rend;
	private Material mat;
	
	void Start () 
	{
		rend = gameObject.GetComponent<Renderer>();
		mat = new Material( rend.sharedMaterial );
		mat.SetFloat( "_ScrollSpeed" , ScrollSpeed );
		rend.material = mat;
	}
	
	void OnEnable () 
	{
		// On first activation OnEnable runs before Start, while mat is still null.
		if( null != mat )
		{
			mat.SetFloat( "_ScrollSpeed" , ScrollSpeed );
		}
	}
}
