/*
 * ArenaField builds the arena battlefield and runs its opening. Once the 3D field object can be
 * found, the build reparents it and collects its audio, model and particle objects. It then
 * applies the UI particle shader, and sets IsLoadDone only after that step calls back. The opening
 * plays a sound and particles, then flies the camera along a curve and on to the normal battle
 * view.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ArenaField : BackGroundBase
{
	public override int FieldId
	{
		get
		{
			return 9;
		}
	}

	protected override void BattleFieldBuild()
	{
		System.Action action = null;
		action = delegate()
		{
			this.Field = GameObject.Find(this.m_Str3DFieldPath);
			this.Field.transform.parent = GameMgr.GetIns().m_GameManagerObj.transform;
			this.m_GimicAudioList = this.Field.GetComponent<AudioList>().GimicAudioList;
			this.m_FieldModel = this.Field.transform.FindChild("md_bf_arna_root").gameObject;
			this.m_FieldParticles = this.m_FieldModel.transform.FindChild("Particles09").gameObject;
			this.m_FieldObjDictionary.Add(this.m_FieldParticles.name, this.m_FieldParticles);
			this.m_FieldParticleSystemDictionary.Add("opening", this.m_FieldParticles.transform.FindChild("opening").GetComponent<ParticleSystem>());
			// The keys are copied into a list so every registered field object can be gathered by
			// index for the shader call.
			List<string> objKeys = new List<string>(this.m_FieldObjDictionary.Keys);
			List<GameObject> particleObjs = new List<GameObject>();
			for (int i = 0; i < this.m_FieldObjDictionary.Count; i++)
			{
				particleObjs.Add(this.m_FieldObjDictionary[objKeys[i]]);
			}
			GameMgr.GetIns().GetEffectMgrIns().SetUIParticleShader(particleObjs, delegate
			{
				this.SetShaderGlobalColorBG = this.Field.transform.FindChild("SetMaterialColorBGManager").GetComponent<SetShaderGlobalColorBG>();
				// IsLoadDone becomes true only inside the shader callback, so the load is not
				// reported done before the shader setup finishes.
				this.IsLoadDone = true;
			}, true, true);

		};

		BattleCoroutine.GetInstance().StartCoroutine(BackGroundBase.ObjectChecker(0.5f, this.m_Str3DFieldPath, action));
	}

	public override void StartFieldSetEffect(Vector3 pos)
	{
		GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_FIELD_SET_9, pos, null);
	}

	public override void StartFieldTapEffect(int areaId, Vector3 pos)
	{
		base.StartFieldTapEffect(areaId, pos);
		GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_FIELD_TAP_9_1, pos, null);
	}

	protected override IEnumerator RunFieldOpening()
	{
		Cute.Toolbox.DebugManager.DebugPage.m_BattleOPTimeType = Cute.DebugPage.CalcChangeTimeType.START;
		GameMgr.GetIns().GetSoundMgrIns().PlaySeByStr(string.Format("se_field_{0}_appear_1", this.m_Str3DFieldNo), "se_field_" + this.m_Str3DFieldNo, 0f, 0L);
		this.m_FieldParticleSystemDictionary["opening"].Play();
		// The camera starts at the first control point of the curve below, so the flight begins
		// without a jump.
		this.m_BattleCamera.m_Camera.transform.localPosition = new Vector3(2700f, -880f, 300f);
		this.m_BattleCamera.m_Camera.transform.localRotation = Quaternion.Euler(new Vector3(-19f, -90f, 90f));

		Vector3[] path = MotionUtils.GetBezierCubic(new Vector3(2700f, -880f, 300f), new Vector3(1700f, -550f, -220f), new Vector3(700f, -200f, 20f), new Vector3(-240f, -190f, -70f), 10);
		iTween.MoveTo(this.m_BattleCamera.m_Camera.gameObject, iTween.Hash(new object[]
		{
			"path",
			path,
			"movetopath",
			false,
			"time",
			2f,
			"islocal",
			true,
			"easetype",
			iTween.EaseType.easeInOutQuad
		}));
		// The rotation starts after a 1 s delay and lasts 1 s, so it ends together with the 2 s
		// path move.
		iTween.RotateTo(this.m_BattleCamera.m_Camera.gameObject, iTween.Hash(new object[]
		{
			"rotation",
			new Vector3(-37f, -117f, 107f),
			"time",
			1f,
			"delay",
			1f,
			"islocal",
			true,
			"easetype",
			iTween.EaseType.easeInOutQuad
		}));
		// After the first leg, the camera eases over 2 s to BattleCameraPos and BattleCameraRot.
		yield return new WaitForSeconds(2f);
		GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_CAMERA_ZOOM_OUT);
		iTween.MoveTo(this.m_BattleCamera.m_Camera.gameObject, iTween.Hash(new object[]
		{
			"position",
			this.m_BattleCamera.BattleCameraPos,
			"time",
			2f,
			"islocal",
			true,
			"easetype",
			iTween.EaseType.easeInOutExpo
		}));
		iTween.RotateTo(this.m_BattleCamera.m_Camera.gameObject, iTween.Hash(new object[]
		{
			"rotation",
			this.m_BattleCamera.BattleCameraRot,
			"time",
			2f,
			"islocal",
			true,
			"easetype",
			iTween.EaseType.easeInOutExpo
		}));
		// The coroutine does not wait for the 2 s second leg, so the END marker is set while the
		// camera is still moving.
		yield return new WaitForSeconds(0f);
		Cute.Toolbox.DebugManager.DebugPage.m_BattleOPTimeType = Cute.DebugPage.CalcChangeTimeType.END;
		yield break;
	}

	protected override IEnumerator RunFieldGimic(GameObject obj)
	{
		string tag = obj.tag;
		if (tag != null && tag == "FieldGimic1")
		{
			int cnt = this.m_GimicCntDictionary[obj.tag];
		}
		yield return new WaitForSeconds(0f);
		yield break;
	}

	protected override IEnumerator RunFieldShake()
	{
		yield return new WaitForSeconds(0f);
		yield break;
	}
}
