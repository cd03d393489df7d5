/*
 * Builds and animates the royal palace arena. BattleFieldBuild waits through ObjectChecker for the
 * scene object. It then fills the shared object, Animator and ParticleSystem dictionaries that
 * every other method reads by key, and sets IsLoadDone once the particle shader callback returns.
 * RunFieldOpening sweeps the camera in two stages while the armor plays its threat animation.
 * RunFieldGimic and RunFieldShake drive the armor, chandelier and tapestries, and
 * UpdateFieldRandom fires tapestry loops on a timer that the opening first arms. The dictionaries
 * must be filled before any coroutine or update runs, because their indexers throw on a missing
 * key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cute;
using Toolbox = Cute.Toolbox;

/// <summary>
/// 王宮のバトルフィールド管理クラス
/// </summary>
public class RoyalPalaceField : BackGroundBase
{
	public RoyalPalaceField() { }

	/// <summary>
	/// フィールドID
	/// </summary>
	public override int FieldId
	{
		get { return 4; }
	}

	/// <summary>
	/// バトルフィールドをビルドする
	/// </summary>
	protected override void BattleFieldBuild()
	{
		// Every lookup below runs inside the callback handed to ObjectChecker, so Field is not
		// touched until that callback fires. Dictionary.Add throws on a repeated key, so this
		// build can run only once per set of dictionaries.
		BattleCoroutine.GetInstance().StartCoroutine(ObjectChecker(0.5f, m_Str3DFieldPath, delegate()
		{
			Field = GameObject.Find(m_Str3DFieldPath);
			Field.transform.parent = GameMgr.GetIns().m_GameManagerObj.transform;
			// ギミック用AudioList取得
			m_GimicAudioList = Field.GetComponent<AudioList>().GimicAudioList;
			// 描画フィールドオブジェクト取得
			m_FieldModel = Field.transform.FindChild("md_bf_plce_root").gameObject;
			// パーティクルオブジェクト取得
			m_FieldParticles = m_FieldModel.transform.FindChild("Particles04").gameObject;
			// フィールドオブジェクト格納
			m_FieldObjDictionary.Add(m_FieldParticles.name, m_FieldParticles);
			// FindChild returns null for a missing name, and the .gameObject access then throws,
			// so these names must match the scene hierarchy exactly.
			m_FieldObjDictionary.Add("chandelier", m_FieldModel.transform.FindChild("md_bf_plce_01_chandelier").gameObject);
			m_FieldObjDictionary.Add("armor", m_FieldModel.transform.FindChild("md_bf_plce_01_armor").gameObject);
			m_FieldObjDictionary.Add("tapestry_a", m_FieldModel.transform.FindChild("md_bf_plce_01_tapestry_a").gameObject);
			m_FieldObjDictionary.Add("tapestry_b", m_FieldModel.transform.FindChild("md_bf_plce_01_tapestry_b").gameObject);

			// アニメーションコンポーネント格納
			m_FieldAnimatorDictionary.Add("armor", m_FieldObjDictionary["armor"].GetComponent<Animator>());
			m_FieldAnimatorDictionary.Add("chandelier", m_FieldObjDictionary["chandelier"].GetComponent<Animator>());
			m_FieldAnimatorDictionary.Add("tapestry_a", m_FieldObjDictionary["tapestry_a"].GetComponent<Animator>());
			m_FieldAnimatorDictionary.Add("tapestry_b", m_FieldObjDictionary["tapestry_b"].GetComponent<Animator>());

			// Particleコンポーネント格納
			m_FieldParticleSystemDictionary.Add("armor_threat", m_FieldParticles.transform.FindChild("armor_threat").GetComponent<ParticleSystem>());
			m_FieldParticleSystemDictionary.Add("armor_demo", m_FieldParticles.transform.FindChild("armor_demo").GetComponent<ParticleSystem>());

			// Copies every stored object, the Particles04 root plus the four decoration models,
			// into one list for SetUIParticleShader.
			List<string> obj_keys = new List<string>(m_FieldObjDictionary.Keys);
			List<GameObject> ParticleObjs = new List<GameObject>();
			for (var i = 0; i < m_FieldObjDictionary.Count; i++) {
				ParticleObjs.Add(m_FieldObjDictionary[obj_keys[i]]);
			}
			GameMgr.GetIns().GetEffectMgrIns().SetUIParticleShader(ParticleObjs, delegate {
				// IsLoadDone is set only in this inner callback, so anything waiting on it also
				// sees SetShaderGlobalColorBG assigned.
				SetShaderGlobalColorBG = Field.transform.FindChild("SetMaterialColorBGManager").GetComponent<SetShaderGlobalColorBG>();
				IsLoadDone = true;
			});
		}));
	}

	/// <summary>
	/// フィールド拡張エフェクトの再生
	/// </summary>
	public override void StartFieldSetEffect(Vector3 pos)
	{
		GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_FIELD_SET_4, pos);

		return;
	}

	/// <summary>
	/// フィールドタッチ時エフェクトの再生
	/// </summary>
	public override void StartFieldTapEffect(int areaId, Vector3 pos)
	{
		// The base effect always plays; area IDs other than 1 and 2 add nothing to it.
		base.StartFieldTapEffect(areaId, pos);

		switch (areaId)
		{
			case 1:
				GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_FIELD_TAP_4_1, pos);
				break;
			case 2:
				GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_FIELD_TAP_4_2, pos);
				break;
		}
	}

	/// <summary>
	/// フィールド演出処理
	/// </summary>
	protected override IEnumerator RunFieldOpening()
	{
		Toolbox.DebugManager.DebugPage.m_BattleOPTimeType = DebugPage.CalcChangeTimeType.START;

		// 1st opening
		GameMgr.GetIns().GetSoundMgrIns().PlaySeByStr(string.Format("se_field_{0}_appear_1", m_Str3DFieldNo), "se_field_" + m_Str3DFieldNo);
		// Random.value lies in 0 to 1, so each tapestry idles at 0.4 to 0.6, e.g. 0.4 + 0.5 × 0.2
		// = 0.5. Separate draws usually leave the two out of step.
		m_FieldAnimatorDictionary["tapestry_a"].speed = 0.4f + UnityEngine.Random.value * 0.2f;
		m_FieldAnimatorDictionary["tapestry_b"].speed = 0.4f + UnityEngine.Random.value * 0.2f;
		// Arms the UpdateFieldRandom timer, so the first LoopRandom fires 20 seconds from here.
		m_RandomActionTime = 20.0f;

		// カメラ演出
		m_BattleCamera.m_Camera.transform.localPosition = new Vector3(-460f, 85f, -100f);
		// This start rotation equals the RotateTo target below, so the first 2 s sweep changes
		// only position.
		m_BattleCamera.m_Camera.transform.localRotation = Quaternion.Euler(new Vector3(-25f, -97f, 93f));
		iTween.MoveTo(m_BattleCamera.m_Camera.gameObject, iTween.Hash("position", new Vector3(880f, -545f, -50f), "time", 2.0f, "islocal", true, "easetype", iTween.EaseType.easeInOutQuad));
		iTween.RotateTo(m_BattleCamera.m_Camera.gameObject, iTween.Hash("rotation", new Vector3(-25f, -97f, 93f), "time", 2.0f, "islocal", true, "easetype", iTween.EaseType.easeInOutQuad));
		// This 0.5 s wait and the 1.5 s wait after the armor threat add up to the 2 s of the first
		// sweep, so the zoom-out begins as it ends.
		yield return new WaitForSeconds(0.5f);

		#region << ギミック(常時) >>
		m_FieldAnimatorDictionary["armor"].SetTrigger("Threat");
		m_FieldParticleSystemDictionary["armor_threat"].Play();

		yield return new WaitForSeconds(1.5f);
		#endregion

		// カメラ演出
		GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_CAMERA_ZOOM_OUT);
		iTween.MoveTo(m_BattleCamera.m_Camera.gameObject, iTween.Hash("position", new Vector3(240f, -250f, -400f), "time", 1.0f, "islocal", true, "easetype", iTween.EaseType.easeInExpo));
		iTween.RotateTo(m_BattleCamera.m_Camera.gameObject, iTween.Hash("rotation", new Vector3(-5f, -5f, 40f), "time", 1.0f, "islocal", true, "easetype", iTween.EaseType.easeInExpo));
		// The 1 s delay matches the 1 s zoom-out above. The camera first reaches the intermediate
		// point, then settles on BattleCameraPos and BattleCameraRot over one more second.
		iTween.MoveTo(m_BattleCamera.m_Camera.gameObject, iTween.Hash("position", m_BattleCamera.BattleCameraPos, "time", 1.0f, "delay", 1.0f, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));
		iTween.RotateTo(m_BattleCamera.m_Camera.gameObject, iTween.Hash("rotation", m_BattleCamera.BattleCameraRot, "time", 1.0f, "delay", 1.0f, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));
		yield return new WaitForSeconds(0.0f);
	}

	/// <summary>
	/// フィールドギミック処理
	/// </summary>
	protected override IEnumerator RunFieldGimic(GameObject obj)
	{
		switch (obj.tag)
		{
			case "FieldGimic1":
				// The counter stays at 1 while a gimmick plays and returns to 0 only after its
				// wait, so taps during playback do nothing. The tag must already have an entry in
				// m_GimicCntDictionary.
				if (m_GimicCntDictionary[obj.tag] == 0)
				{
					m_GimicCntDictionary[obj.tag]++;
					// Integer Random.Range excludes its upper bound, so rnd is 1 or 2. It picks
					// both the animation and the matching gim_1 or gim_2 sound.
					int rnd = UnityEngine.Random.Range(1, 3);
					GameMgr.GetIns().GetSoundMgrIns().PlaySeByStr(string.Format("se_field_{0}_gim_{1}", m_Str3DFieldNo, rnd), "se_field_" + m_Str3DFieldNo);

					switch (rnd)
					{
						case 1:
							m_FieldAnimatorDictionary["armor"].SetTrigger("Threat");
							m_FieldParticleSystemDictionary["armor_threat"].Play();
							yield return new WaitForSeconds(1.0f);
							break;
						case 2:
							m_FieldAnimatorDictionary["armor"].SetTrigger("Demo");
							m_FieldParticleSystemDictionary["armor_demo"].Play();
							// The demo variant keeps taps locked out for 7.1 s, the threat variant
							// for 1 s.
							yield return new WaitForSeconds(7.1f);
							break;
					}

					m_GimicCntDictionary[obj.tag] = 0;
				}
				break;
		}

		yield return new WaitForSeconds(0.0f);
	}

	protected override IEnumerator RunFieldShake()
	{
		m_FieldAnimatorDictionary["armor"].SetTrigger("Shake");
		m_FieldAnimatorDictionary["chandelier"].SetTrigger("Shake");
		// A shake runs the tapestries at 0.8 to 1.2, twice the idle range, for 3 s before a new
		// idle speed is drawn.
		m_FieldAnimatorDictionary["tapestry_a"].speed = 0.8f + UnityEngine.Random.value * 0.4f;
		m_FieldAnimatorDictionary["tapestry_b"].speed = 0.8f + UnityEngine.Random.value * 0.4f;
		m_FieldAnimatorDictionary["tapestry_a"].SetTrigger("Shake");
		m_FieldAnimatorDictionary["tapestry_b"].SetTrigger("Shake");

		yield return new WaitForSeconds(3.0f);
		m_FieldAnimatorDictionary["tapestry_a"].speed = 0.4f + UnityEngine.Random.value * 0.2f;
		m_FieldAnimatorDictionary["tapestry_b"].speed = 0.4f + UnityEngine.Random.value * 0.2f;

		yield return new WaitForSeconds(0.0f);
	}

	/// <summary>
	/// フィールド時間演出
	/// </summary>
	public override void UpdateFieldRandom()
	{
		if (IsFieldRandom)
		{
			// Counts down only while IsFieldRandom is set. At zero, both tapestries get LoopRandom
			// and the timer re-arms to 20 to 40 s; a draw of 0.25 gives 25 s.
			m_RandomActionTime -= Time.deltaTime;
			if (m_RandomActionTime <= 0.0f)
			{
				m_FieldAnimatorDictionary["tapestry_a"].SetTrigger("LoopRandom");
				m_FieldAnimatorDictionary["tapestry_b"].SetTrigger("LoopRandom");
				m_RandomActionTime = UnityEngine.Random.value * 20 + 20.0f;
			}
		}
	}
}
