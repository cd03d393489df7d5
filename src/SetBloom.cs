/*
 * Fades scene materials and the main light in from black and pulses a glow value on the plane
 * light material. Start swaps cloned materials onto matching renderers under Root, so changes
 * never alter the shared assets. OnEnable resets the counters, so every enable replays the
 * sequence, and FixedUpdate advances both ramps each step.
 */
using UnityEngine;

public class SetBloom : MonoBehaviour {
	public GameObject			Root;
	public Material	sharedMaterialBox;
	public Material	sharedMaterialSphere;
	public Material	sharedMaterialFloor;
	public Material	sharedMaterialPlaneLight;

	public Animation anim;

	private Material mtBox;
	private Material mtSphere;
	private Material mtFloor;
	private Material mtPlaneLight;

	private float		fBloomIntensity; 
	public float		fBloomIntensityAdd	= 0.02f; 
	public bool	    	bFirst			  	= true;

	private	float		fIntensity	= -0.25f;
	private	float		fBloomIntensityAdd2	= 0.01f;
	
	public Light lightMain;

	// Use this for initialization
	void Start () {
		mtBox = new Material (sharedMaterialBox);
		mtSphere = new Material (sharedMaterialSphere);
		mtFloor = new Material (sharedMaterialFloor);
		mtPlaneLight = new Material (sharedMaterialPlaneLight);
		
		// The true argument includes inactive children; renderers that use other materials are
		// left as they are.
		Renderer[] sharedMaterials = Root.GetComponentsInChildren<Renderer>(true);
		
		foreach( Renderer renderer in sharedMaterials ) {
			
			if( renderer.sharedMaterial == sharedMaterialBox ) {
				renderer.sharedMaterial = mtBox;
			}
			else if( renderer.sharedMaterial == sharedMaterialSphere ) {
				renderer.sharedMaterial = mtSphere;
			}
			else if( renderer.sharedMaterial == sharedMaterialFloor ) {
				renderer.sharedMaterial = mtFloor;
			}
			else if( renderer.sharedMaterial == sharedMaterialPlaneLight ) {
				renderer.sharedMaterial = mtPlaneLight;
			}
		}
	}

	/// <summary>
	/// Calls OnEnable so the counters hold their start values before the first step.
	/// </summary>
	void Awake(){
		OnEnable ();
	}

	void FixedUpdate () {
		// Lerp clamps its factor, so the starting -0.25 stays black for 32 steps; rising by 0.008
		// per step, the colour reaches full white after 157 steps.
		mtBox.SetColor( "_Color" , Color.Lerp( Color.black , Color.white , fIntensity ) );
		mtBox.SetColor( "_ReflectColor" , Color.Lerp( Color.black , Color.white , fIntensity ) );
		mtFloor.SetColor( "_Color" , Color.Lerp( Color.black , Color.white , fIntensity ) );
		lightMain.color = Color.Lerp( Color.black , Color.white , fIntensity ); 

		if( fIntensity < 1.0f )
		{
			fIntensity += 0.008f;
		}
		fBloomIntensity += fBloomIntensityAdd;
		mtPlaneLight.SetFloat("_Shininess", fBloomIntensity);
		// The first peak at 1.5 comes after 75 steps of 0.02 and falls at 0.05 per step; later
		// peaks fall at 0.018, and below 0.3 the value climbs again at 0.0075.
		if( fBloomIntensity >= 1.5f )
		{
			if( true == bFirst )
			{
				fBloomIntensityAdd = -fBloomIntensityAdd2*5.0f;
			}else
			{
				fBloomIntensityAdd = -fBloomIntensityAdd2 *1.8f;
			}
			bFirst = false;
		}
		if( fBloomIntensity <= 0.3f && bFirst == false)
		{
			fBloomIntensityAdd = fBloomIntensityAdd2 *0.75f;
		}

	}
	
	void OnEnable () 
	{
		fBloomIntensity 		= 0.0f;
		fIntensity      		= -0.25f;
		bFirst			  		= true;
		fBloomIntensityAdd		= 0.02f;
		fBloomIntensityAdd2		= 0.01f;

	}

}
