/*
 * Builds and animates the castle battle background. Once ObjectChecker reports the field object,
 * BattleFieldBuild caches its child objects, animators and particle systems under short keys in
 * the base-class dictionaries. The opening, gimmick, shake and random-idle routines then index
 * those dictionaries directly, so they need the build to have finished. IsLoadDone is set only
 * inside the shader-setup callback. The counter in m_GimicCntDictionary under "FieldGimic1" keeps
 * the coffin gimmick from overlapping itself and keeps the shake routine from triggering the
 * coffin and sword while that gimmick runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cute;
using Toolbox = Cute.Toolbox;
using static Cute.DebugManager;
using Wizard;
//using Wizard.Battle.Effect;

public class CastleField : BackGroundBase
{
	/// <summary>
	/// フィールドIDの取得
	/// </summary>
	public override int FieldId
	{
		get { return 2; }
	}

	/// <summary>
	/// バトルフィールド作成処理
	/// </summary>
	protected override void BattleFieldBuild()
	{
		// All setup is inside the callback given to ObjectChecker, together with the field path
		// and 0.5f, and it is started on the battle coroutine host.
		BattleCoroutine.GetInstance().StartCoroutine(BackGroundBase.ObjectChecker(0.5f, m_Str3DFieldPath, () =>
		{
			Field = GameObject.Find(m_Str3DFieldPath);
			// Puts the field under the game manager object, so the field follows that object's
			// transform and lifetime.
			Field.transform.parent = GameMgr.GetIns().m_GameManagerObj.transform;
			m_GimicAudioList = Field.GetComponent<AudioList>().GimicAudioList;

			// FindChild returns null for a missing child, so a renamed node in the model makes the
			// .gameObject access throw here.
			m_FieldModel = Field.transform.FindChild("md_bf_ocsl_root").gameObject;
			m_FieldParticles = m_FieldModel.transform.FindChild("Particles02").gameObject;
			// Dictionary.Add throws on a duplicate key, so this build may run only once against
			// the same dictionaries.
			m_FieldObjDictionary.Add(m_FieldParticles.name, m_FieldParticles);
			m_FieldObjDictionary.Add("coffin", m_FieldModel.transform.FindChild("md_bf_ocsl_01_coffin").gameObject);
			m_FieldObjDictionary.Add("sword", m_FieldModel.transform.FindChild("md_bf_ocsl_01_sword").gameObject);
			m_FieldObjDictionary.Add("tapestry_a", m_FieldModel.transform.FindChild("md_bf_ocsl_01_tapestry_a").gameObject);
			m_FieldObjDictionary.Add("tapestry_b", m_FieldModel.transform.FindChild("md_bf_ocsl_01_tapestry_b").gameObject);
			m_FieldObjDictionary.Add("chain_a", m_FieldModel.transform.FindChild("md_bf_ocsl_01_chain_a").gameObject);
			m_FieldObjDictionary.Add("chain_b", m_FieldModel.transform.FindChild("md_bf_ocsl_01_chain_b").gameObject);
			m_FieldObjDictionary.Add("chain_c", m_FieldModel.transform.FindChild("md_bf_ocsl_01_chain_c").gameObject);
			m_FieldObjDictionary.Add("chain_d", m_FieldModel.transform.FindChild("md_bf_ocsl_01_chain_d").gameObject);
			m_FieldObjDictionary.Add("chain_e", m_FieldModel.transform.FindChild("md_bf_ocsl_01_chain_e").gameObject);
			m_FieldObjDictionary.Add("grate", m_FieldModel.transform.FindChild("md_bf_ocsl_01_grate").gameObject);
			// The animator keys match the object keys. If a node has no Animator, GetComponent
			// gives null and a later SetTrigger on that key fails.
			m_FieldAnimatorDictionary.Add("coffin", m_FieldObjDictionary["coffin"].GetComponent<Animator>());
			m_FieldAnimatorDictionary.Add("sword", m_FieldObjDictionary["sword"].GetComponent<Animator>());
			m_FieldAnimatorDictionary.Add("tapestry_a", m_FieldObjDictionary["tapestry_a"].GetComponent<Animator>());
			m_FieldAnimatorDictionary.Add("tapestry_b", m_FieldObjDictionary["tapestry_b"].GetComponent<Animator>());
			m_FieldAnimatorDictionary.Add("chain_a", m_FieldObjDictionary["chain_a"].GetComponent<Animator>());
			m_FieldAnimatorDictionary.Add("chain_b", m_FieldObjDictionary["chain_b"].GetComponent<Animator>());
			m_FieldAnimatorDictionary.Add("chain_c", m_FieldObjDictionary["chain_c"].GetComponent<Animator>());
			m_FieldAnimatorDictionary.Add("chain_d", m_FieldObjDictionary["chain_d"].GetComponent<Animator>());
			m_FieldAnimatorDictionary.Add("chain_e", m_FieldObjDictionary["chain_e"].GetComponent<Animator>());
			m_FieldAnimatorDictionary.Add("grate", m_FieldObjDictionary["grate"].GetComponent<Animator>());

			// The particle systems are children of Particles02, not of the model root.
			m_FieldParticleSystemDictionary.Add("opening", m_FieldParticles.transform.FindChild("opening").GetComponent<ParticleSystem>());
			m_FieldParticleSystemDictionary.Add("coffin_open", m_FieldParticles.transform.FindChild("coffin_open").GetComponent<ParticleSystem>());
			m_FieldParticleSystemDictionary.Add("coffin_close", m_FieldParticles.transform.FindChild("coffin_close").GetComponent<ParticleSystem>());
			m_FieldParticleSystemDictionary.Add("coffin_gimic_1", m_FieldParticles.transform.FindChild("coffin_gimic_1").GetComponent<ParticleSystem>());
			m_FieldParticleSystemDictionary.Add("coffin_gimic_2", m_FieldParticles.transform.FindChild("coffin_gimic_2").GetComponent<ParticleSystem>());
			m_FieldParticleSystemDictionary.Add("fog", m_FieldParticles.transform.FindChild("fog").GetComponent<ParticleSystem>());
			m_FieldParticleSystemDictionary.Add("candle", m_FieldParticles.transform.FindChild("candle").GetComponent<ParticleSystem>());

			// Copies the keys so that all 11 cached objects get the UI particle shader:
			// Particles02 under its own name, then coffin, sword, two tapestries, five chains and
			// the grate.
			List<string> list = new List<string>(m_FieldObjDictionary.Keys);
			List<GameObject> vfxObjList = new List<GameObject>();
			for( int i = 0; i < m_FieldObjDictionary.Count; i++ )
			{
				vfxObjList.Add(m_FieldObjDictionary[list[i]]);
			}

			// IsLoadDone becomes true only in this completion callback, after the shader is
			// applied and the color manager is found.
			GameMgr.GetIns().GetEffectMgrIns().SetUIParticleShader(vfxObjList, () =>
			{
				SetShaderGlobalColorBG = Field.transform.FindChild("SetMaterialColorBGManager").GetComponent<SetShaderGlobalColorBG>();
				IsLoadDone = true;
			}, true, true);
		}));
	}

	/// <summary>
	/// エフェクト開始処理
	/// </summary>
	/// <param name="pos">エフェクト位置座標</param>
	public override void StartFieldSetEffect(Vector3 pos)
	{
		GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_FIELD_SET_2, pos, null);
	}

	/// <summary>
	/// フィールドタップ時のエフェクト開始処理
	/// </summary>
	/// <param name="areaId">エリアID</param>
	/// <param name="pos">エフェクト位置座標</param>
	public override void StartFieldTapEffect(int areaId, Vector3 pos)
	{
		// Plays the shared base tap effect first, then this field's own effect at the same
		// position.
		base.StartFieldTapEffect(areaId, pos);

		GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_FIELD_TAP_2_1, pos, null);
	}

	/// <summary>
	/// フィールド開始時の演出
	/// </summary>
	protected override IEnumerator RunFieldOpening()
	{
		// Marks the start of the opening for debug timing. The END mark comes after the last wait.
		Cute.Toolbox.DebugManager.DebugPage.m_BattleOPTimeType = Cute.DebugPage.CalcChangeTimeType.START;

		// For field number N, this plays key se_field_N_appear_1 in group se_field_N.
		GameMgr.GetIns().GetSoundMgrIns().PlaySeByStr(string.Format("se_field_{0}_appear_1", m_Str3DFieldNo), "se_field_" + m_Str3DFieldNo);
		// Idle tapestry speed is 0.4 to 0.6, half of the 0.8 to 1.2 used while shaking. The random
		// part keeps the two tapestries out of step.
		m_FieldAnimatorDictionary["tapestry_a"].speed = 0.4f + UnityEngine.Random.value * 0.2f;
		m_FieldAnimatorDictionary["tapestry_b"].speed = 0.4f + UnityEngine.Random.value * 0.2f;
		m_FieldParticleSystemDictionary["opening"].Play();
		// Fog and candles start hidden. Candles appear at 0.6 s and fog at 2.0 s into the opening.
		m_FieldParticleSystemDictionary["fog"].gameObject.SetActive(false);
		m_FieldParticleSystemDictionary["candle"].gameObject.SetActive(false);

		// The first random tapestry loop in UpdateFieldRandom comes 20 seconds after the opening
		// starts.
		m_RandomActionTime = 20;

		m_BattleCamera.m_Camera.transform.localPosition = new Vector3(2550, -830, -200);	// オープニング用
		m_BattleCamera.m_Camera.transform.localRotation = Quaternion.Euler(new Vector3(-19, -90, 90));
		// The quadratic Bezier path starts at the position just set on the camera, so the move has
		// no jump.
		var path = MotionUtils.GetBezierQuad(new Vector3(2550, -830, -200), new Vector3(840, -250, -200), new Vector3(-240, -190, -70), 10);
		iTween.MoveTo(m_BattleCamera.m_Camera.gameObject, iTween.Hash("path", path, "movetopath", false, "time", 2.0f, "islocal", true, "easetype", iTween.EaseType.easeInOutQuad));
		// The rotation starts after a 1 s delay and lasts 1 s, so it ends at 2 s, the same moment
		// as the 2 s path move.
		iTween.RotateTo(m_BattleCamera.m_Camera.gameObject, iTween.Hash("rotation", new Vector3(-37, -117, 107), "time", 1, "delay", 1f, "islocal", true, "easetype", iTween.EaseType.easeInOutQuad));
		yield return new WaitForSeconds(0.6f);

		m_FieldAnimatorDictionary["grate"].SetTrigger("Open");
		m_FieldParticleSystemDictionary["candle"].gameObject.SetActive(true);
		// 0.6 s plus 1.4 s puts this step at 2.0 s, when the fly-in has finished.
		yield return new WaitForSeconds(1.4f);

		GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_CAMERA_ZOOM_OUT);
		m_FieldAnimatorDictionary["grate"].SetTrigger("Close");
		m_FieldParticleSystemDictionary["fog"].gameObject.SetActive(true);
		// Returns the camera to the normal battle pose over 2 s. The zero wait below does not wait
		// for this, so the END mark is set while the camera is still moving.
		iTween.MoveTo(m_BattleCamera.m_Camera.gameObject, iTween.Hash("position", m_BattleCamera.BattleCameraPos, "time", 2.0f, "islocal", true, "easetype", iTween.EaseType.easeInOutExpo));
		iTween.RotateTo(m_BattleCamera.m_Camera.gameObject, iTween.Hash("rotation", m_BattleCamera.BattleCameraRot, "time", 2, "islocal", true, "easetype", iTween.EaseType.easeInOutExpo));
		yield return new WaitForSeconds(0);

		Cute.Toolbox.DebugManager.DebugPage.m_BattleOPTimeType = Cute.DebugPage.CalcChangeTimeType.END;
	}

	/// <summary>
	/// フィールドのギミック
	/// </summary>
	protected override IEnumerator RunFieldGimic(GameObject obj)
	{
		// Only the FieldGimic1 tag does anything. Any other tag ends the coroutine at once.
		switch( obj.tag )
		{
			case "FieldGimic1":
				// The counter works as a busy flag. A tap while the gimmick is running exits here,
				// and the flag goes back to 0 when the sequence ends.
				if( m_GimicCntDictionary[obj.tag] != 0 ) yield break;
				m_GimicCntDictionary[obj.tag]++;

				// The integer Random.Range excludes its maximum, so rnd is 1 or 2. It picks both
				// the sound key suffix and the branch below.
				int rnd = UnityEngine.Random.Range(1, 3);
				GameMgr.GetIns().GetSoundMgrIns().PlaySeByStr(string.Format("se_field_{0}_gim_{1}", m_Str3DFieldNo, rnd), "se_field_" + m_Str3DFieldNo);
				switch( rnd )
				{
					// Branch 1 is the full open-and-close sequence. Its waits add up to 1.5 + 2.5
					// + 1 + 1 + 1 = 7 seconds.
					case 1:
						GameMgr.GetIns().GetSoundMgrIns().PlaySeByStr(m_GimicAudioList[0], "se_field_" + m_Str3DFieldNo);
						GameMgr.GetIns().GetSoundMgrIns().PlaySeByStr(m_GimicAudioList[1], "se_field_" + m_Str3DFieldNo);
						GameMgr.GetIns().GetSoundMgrIns().PlaySeByStr(m_GimicAudioList[2], "se_field_" + m_Str3DFieldNo);
						m_FieldAnimatorDictionary["coffin"].SetTrigger("Open");
						m_FieldAnimatorDictionary["sword"].SetTrigger("Open");
						m_FieldParticleSystemDictionary["coffin_open"].Play();
						yield return new WaitForSeconds(1.5f);

						m_FieldParticleSystemDictionary["coffin_gimic_1"].Play();
						yield return new WaitForSeconds(2.5f);

						GameMgr.GetIns().GetSoundMgrIns().PlaySeByStr(m_GimicAudioList[4], "se_field_" + m_Str3DFieldNo);
						m_FieldAnimatorDictionary["coffin"].SetTrigger("Close");
						yield return new WaitForSeconds(1);
						m_FieldAnimatorDictionary["sword"].SetTrigger("Close");
						yield return new WaitForSeconds(1);

						GameMgr.GetIns().GetSoundMgrIns().PlaySeByStr(m_GimicAudioList[6], "se_field_" + m_Str3DFieldNo);
						
						m_FieldParticleSystemDictionary["coffin_close"].Play();
						yield return new WaitForSeconds(1);
						break;

					// Branch 2 is a short 0.5 second twitch of the coffin and sword.
					case 2:
						m_FieldAnimatorDictionary["coffin"].SetTrigger("Act");
						m_FieldAnimatorDictionary["sword"].SetTrigger("Act");
						yield return new WaitForSeconds(0.5f);
						break;
				}
				// This sound plays at the end of either branch, just before the busy flag is
				// cleared.
				GameMgr.GetIns().GetSoundMgrIns().PlaySeByStr(m_GimicAudioList[5], "se_field_" + m_Str3DFieldNo);

				m_GimicCntDictionary[obj.tag] = 0;
				break;
		}
	}

	/// <summary>
	/// フィールドの揺れ演出
	/// </summary>
	protected override IEnumerator RunFieldShake()
	{
		// Each chain gets its own speed between 0.8 and 1.2, so the five chains do not swing in
		// step.
		m_FieldAnimatorDictionary["chain_a"].speed = 0.8f + UnityEngine.Random.value * 0.4f;
		m_FieldAnimatorDictionary["chain_b"].speed = 0.8f + UnityEngine.Random.value * 0.4f;
		m_FieldAnimatorDictionary["chain_c"].speed = 0.8f + UnityEngine.Random.value * 0.4f;
		m_FieldAnimatorDictionary["chain_d"].speed = 0.8f + UnityEngine.Random.value * 0.4f;
		m_FieldAnimatorDictionary["chain_e"].speed = 0.8f + UnityEngine.Random.value * 0.4f;
		m_FieldAnimatorDictionary["chain_a"].SetTrigger("Shake");
		m_FieldAnimatorDictionary["chain_b"].SetTrigger("Shake");
		m_FieldAnimatorDictionary["chain_c"].SetTrigger("Shake");
		m_FieldAnimatorDictionary["chain_d"].SetTrigger("Shake");
		m_FieldAnimatorDictionary["chain_e"].SetTrigger("Shake");

		m_FieldAnimatorDictionary["tapestry_a"].speed = 0.8f + UnityEngine.Random.value * 0.4f;
		m_FieldAnimatorDictionary["tapestry_b"].speed = 0.8f + UnityEngine.Random.value * 0.4f;
		m_FieldAnimatorDictionary["tapestry_a"].SetTrigger("Shake");
		m_FieldAnimatorDictionary["tapestry_b"].SetTrigger("Shake");

		// The coffin and sword shake only while the gimmick is idle, so the shake triggers do not
		// cut into its Open and Close animations.
		if( m_GimicCntDictionary["FieldGimic1"] == 0 )
		{
			m_FieldAnimatorDictionary["coffin"].SetTrigger("Shake");
			m_FieldAnimatorDictionary["sword"].SetTrigger("Shake");
		}

		// After 3 seconds the tapestries go back to the 0.4 to 0.6 idle speed range used in the
		// opening.
		yield return new WaitForSeconds(3f);
		m_FieldAnimatorDictionary["tapestry_a"].speed = 0.4f + UnityEngine.Random.value * 0.2f;
		m_FieldAnimatorDictionary["tapestry_b"].speed = 0.4f + UnityEngine.Random.value * 0.2f;
		yield return new WaitForSeconds(0);
	}

	/// <summary>
	/// フィールドのランダム演出
	/// </summary>
	public override void UpdateFieldRandom()
	{
		if( IsFieldRandom )
		{
			// The countdown runs only while IsFieldRandom is true, so time outside that state does
			// not bring the next loop closer.
			m_RandomActionTime -= Time.deltaTime;
			if( m_RandomActionTime <= 0 )
			{
				m_FieldAnimatorDictionary["tapestry_a"].SetTrigger("LoopRandom");
				m_FieldAnimatorDictionary["tapestry_b"].SetTrigger("LoopRandom");
				// The next random loop comes 20 to 40 seconds later. Random.value spans 0 to 1.
				m_RandomActionTime = UnityEngine.Random.value * 20 + 20;
			}
		}
	}
}
