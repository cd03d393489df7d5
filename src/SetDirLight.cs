/*
 * Rotates a directional light object, either toward a target every frame or, when there is no
 * target, by Euler angles stepped in FixedUpdate. Mode 0 spins x and y continuously. Mode 1 waits
 * until the shader level manager reports that the scene has started, then bounces x and y back and
 * forth between a start limit and an end limit.
 */
using UnityEngine;

public class SetDirLight : MonoBehaviour {
	public int iCount;

	public GameObject	golightDir;
	public GameObject	goTargetlightDir;

	private ShaderLevelMgr sShaderLevelManager;

	public Vector3 fDir = new Vector3( 0.0f , 0.0f , 0.0f );
	public Vector3 vecRot = new Vector3( 0.0f , 0.0f , 0.0f );
	public Vector3 vecRotSpeed = new Vector3( 0.0f , 0.0f , 0.0f );
	public Vector3 vecLimitRotS = new Vector3( 0.0f , 0.0f , 0.0f );
	public Vector3 vecLimitRotE = new Vector3( 0.0f , 0.0f , 0.0f );

	public int iMode;

	// Use this for initialization
	void Start () {
		try
		{
			// Find returns null when no object has that name, and calling GetComponent on null
			// throws, which the catch turns into a log message.
			sShaderLevelManager = GameObject.Find ("_ShaderLevelMgr").GetComponent<ShaderLevelMgr> ();
			if (null != sShaderLevelManager) {
				sShaderLevelManager.StartScene( false );
			}
		}
		catch
		{
			Cute.Toolbox.DebugManager.Log("There's no ShaderLevelManager");
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (null != goTargetlightDir) {
			// Runs every frame while a target is set; FixedUpdate leaves the rotation alone during
			// that time.
			golightDir.transform.rotation = Quaternion.LookRotation(goTargetlightDir.transform.position - golightDir.transform.position);
		}
	}

	void FixedUpdate () {
		if (goTargetlightDir == null) {
			switch( iMode )
			{
			case 0:
				vecRot.x += vecRotSpeed.x;
				vecRot.y += vecRotSpeed.y;
				break;
			case 1:
				if( null != sShaderLevelManager && sShaderLevelManager.bStartScene )
				{
					// Once iCount has counted down to zero, the speeds and end limit are
					// overwritten on every step; until then the inspector values apply.
					if( iCount <= 0 )
					{
						vecRotSpeed.x = 0.2f;
						vecRotSpeed.y = 0.2f;

						vecLimitRotE = new Vector3(50.0f, 160.0f,0.0f);

					}else
					{
						iCount--;
					}

					// fDir is a per-axis direction flag: 0 climbs toward vecLimitRotE, any other
					// value descends toward vecLimitRotS, and each limit clamps the angle and
					// flips the flag. Example: x rising 0.2 per step from 0 reaches 50 after 250
					// steps.
					if( fDir.x == 0.0f )
					{
						vecRot.x += vecRotSpeed.x;

						if( vecRot.x >= vecLimitRotE.x )
						{
							fDir.x = 1.0f;
							vecRot.x = vecLimitRotE.x;
						}
					}else
					{
						vecRot.x -= vecRotSpeed.x;
						
						if( vecRot.x <= vecLimitRotS.x )
						{
							fDir.x = 0.0f;
							vecRot.x = vecLimitRotS.x;
						}
					}
					
					if( fDir.y == 0.0f )
					{
						vecRot.y += vecRotSpeed.y;
						
						if( vecRot.y >= vecLimitRotE.y )
						{
							fDir.y = 1.0f;
							vecRot.y = vecLimitRotE.y;
						}
					}else
					{
						vecRot.y -= vecRotSpeed.y;
						
						if( vecRot.y <= vecLimitRotS.y )
						{
							fDir.y = 0.0f;
							vecRot.y = vecLimitRotS.y;
						}
					}
				}
				break;
			}
			// Applied in every mode, so any other iMode value holds the light at vecRot.
			golightDir.transform.localRotation = Quaternion.Euler( vecRot );
		}
	}
}
