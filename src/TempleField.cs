/*
 * Builds and animates the temple arena. BattleFieldBuild waits through ObjectChecker for the scene
 * object and stores the Particles05 root and four monument particle systems in the shared
 * dictionaries. It sets IsLoadDone after the particle shader callback. RunFieldOpening sweeps the
 * camera from a side view to the battle view and marks the debug opening start and end.
 * RunFieldGimic turns repeated taps on the monument into a ten-step count that lights one light
 * per tap and ends in a summon effect; RunFieldShake does nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cute;
using Toolbox = Cute.Toolbox;

/// <summary>
/// 神殿のバトルフィールド管理クラス
/// </summary>
public class TempleField : BackGroundBase
{
	public TempleField() { }

	/// <summary>
	/// 5 (神殿)
	/// </summary>
	public override int FieldId
	{
		get { return 5; }
	}

	/// <summary>
	/// バトルフィールドをビルドする
	/// </summary>
	protected override void BattleFieldBuild()
	{
		// Dictionary.Add throws on a repeated key, so this build callback may run only once per
		// set of dictionaries.
		BattleCoroutine.GetInstance().StartCoroutine(ObjectChecker(0.5f, m_Str3DFieldPath, delegate()
		{
			Field = GameObject.Find(m_Str3DFieldPath);
			Field.transform.parent = GameMgr.GetIns().m_GameManagerObj.transform;
			// ギミック用AudioList取得
			m_GimicAudioList = Field.GetComponent<AudioList>().GimicAudioList;
			// 描画フィールドオブジェクト取得
			m_FieldModel = Field.transform.FindChild("md_bf_ctdl_root").gameObject;
			// パーティクルオブジェクト取得
			m_FieldParticles = m_FieldModel.transform.FindChild("Particles05").gameObject;
			// フィールドオブジェクト格納
			m_FieldObjDictionary.Add(m_FieldParticles.name, m_FieldParticles);
			// フィールドパーティクルオブジェクト格納
			m_FieldParticleSystemDictionary.Add("monu", m_FieldParticles.transform.FindChild("monu").GetComponent<ParticleSystem>());
			// "monu" and "monu_2" are parents whose children RunFieldGimic lights one by one, so
			// each needs at least ten ParticleSystem children.
			m_FieldParticleSystemDictionary.Add("monu_2", m_FieldParticles.transform.FindChild("monu_2").GetComponent<ParticleSystem>());
			m_FieldParticleSystemDictionary.Add("monu_summon", m_FieldParticles.transform.FindChild("monu_summon").GetComponent<ParticleSystem>());
			m_FieldParticleSystemDictionary.Add("monu_gimic_1", m_FieldParticles.transform.FindChild("monu_gimic_1").GetComponent<ParticleSystem>());

			// Only the Particles05 root is in m_FieldObjDictionary here, so the shader list holds
			// that one object.
			List<string> obj_keys = new List<string>(m_FieldObjDictionary.Keys);
			List<GameObject> ParticleObjs = new List<GameObject>();
			for (var i = 0; i < m_FieldObjDictionary.Count; i++) {
				ParticleObjs.Add(m_FieldObjDictionary[obj_keys[i]]);
			}
			GameMgr.GetIns().GetEffectMgrIns().SetUIParticleShader(ParticleObjs, delegate {
				SetShaderGlobalColorBG = Field.transform.FindChild("SetMaterialColorBGManager").GetComponent<SetShaderGlobalColorBG>();
				// IsLoadDone turns true only after the shader callback has found
				// SetShaderGlobalColorBG.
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
		// Every tap plays the base effect and then the same temple effect, whatever areaId is.
		base.StartFieldTapEffect(areaId, pos);

		GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_FIELD_TAP_5_1, pos);
	}

	/// <summary>
	/// フィールド演出処理
	/// </summary>
	protected override IEnumerator RunFieldOpening()
	{
		Toolbox.DebugManager.DebugPage.m_BattleOPTimeType = DebugPage.CalcChangeTimeType.START;

		// 1st opening
		GameMgr.GetIns().GetSoundMgrIns().PlaySeByStr(string.Format("se_field_{0}_appear_1", m_Str3DFieldNo), "se_field_" + m_Str3DFieldNo);
		m_BattleCamera.m_Camera.transform.localPosition = new Vector3(-750f, 250f, -220f);
		m_BattleCamera.m_Camera.transform.localRotation = Quaternion.Euler(new Vector3(-20f, -90f, 90f));
		// Position and rotation tween together for 2 s, and the 2 s wait below lets them finish
		// before the zoom-out.
		iTween.MoveTo(m_BattleCamera.m_Camera.gameObject, iTween.Hash("position", new Vector3(-220f, -20f, -60f), "time", 2.0f, "islocal", true, "easetype", iTween.EaseType.easeInOutQuad));
		iTween.RotateTo(m_BattleCamera.m_Camera.gameObject, iTween.Hash("rotation", new Vector3(-25f, -97f, 93f), "time", 2.0f, "islocal", true, "easetype", iTween.EaseType.easeInOutQuad));
		yield return new WaitForSeconds(2.0f);

		GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_CAMERA_ZOOM_OUT);
		// The zero wait only yields a frame, so END is marked right after this 2 s tween starts,
		// not when the camera arrives.
		iTween.MoveTo(m_BattleCamera.m_Camera.gameObject, iTween.Hash("position", m_BattleCamera.BattleCameraPos, "time", 2.0f, "islocal", true, "easetype", iTween.EaseType.easeInOutExpo));
		iTween.RotateTo(m_BattleCamera.m_Camera.gameObject, iTween.Hash("rotation", m_BattleCamera.BattleCameraRot, "time", 2.0f, "islocal", true, "easetype", iTween.EaseType.easeInOutExpo));
		yield return new WaitForSeconds(0.0f);

		Toolbox.DebugManager.DebugPage.m_BattleOPTimeType = DebugPage.CalcChangeTimeType.END;
	}

	/// <summary>
	/// フィールドギミック処理
	/// </summary>
	protected override IEnumerator RunFieldGimic(GameObject obj)
	{
		switch (obj.tag)
		{
			case "FieldGimic1":
				// Counts 0 to 8 each light the next monument light. For example, a tap at count 2
				// raises it to 3 and plays child 2 of both "monu" and "monu_2".
				switch (m_GimicCntDictionary[obj.tag])
				{
					case 0:
					case 1:
					case 2:
					case 3:
					case 4:
					case 5:
					case 6:
					case 7:
					case 8:
						m_GimicCntDictionary[obj.tag]++;
						GameMgr.GetIns().GetSoundMgrIns().PlaySeByStr(string.Format("se_field_{0}_gim_1", m_Str3DFieldNo), "se_field_" + m_Str3DFieldNo);
						m_FieldParticleSystemDictionary["monu"].transform.GetChild(m_GimicCntDictionary[obj.tag] - 1).GetComponent<ParticleSystem>().Play();
						m_FieldParticleSystemDictionary["monu_2"].transform.GetChild(m_GimicCntDictionary[obj.tag] - 1).GetComponent<ParticleSystem>().Play();
						break;

					case 9:
						// On the tenth tap, child 9 lights. After 1 s, every "monu" child is
						// turned red and restarted while the summon effect plays.
						m_GimicCntDictionary[obj.tag]++;
					GameMgr.GetIns().GetSoundMgrIns().PlaySeByStr(string.Format("se_field_{0}_gim_1", m_Str3DFieldNo), "se_field_" + m_Str3DFieldNo);
					m_FieldParticleSystemDictionary["monu"].transform.GetChild
						(m_GimicCntDictionary[obj.tag] - 1).GetComponent<ParticleSystem>().Play();
					m_FieldParticleSystemDictionary["monu_2"].transform.GetChild
						(m_GimicCntDictionary[obj.tag] - 1).GetComponent<ParticleSystem>().Play();
						yield return new WaitForSeconds(1.0f);

						GameMgr.GetIns().GetSoundMgrIns().PlaySeByStr(string.Format("se_field_{0}_gim_2", m_Str3DFieldNo), "se_field_" + m_Str3DFieldNo);
						for (int i = 0; i < m_FieldParticleSystemDictionary["monu"].transform.childCount; i++)
						{
							m_FieldParticleSystemDictionary["monu"].transform.GetChild(i).GetComponent<ParticleSystem>().startColor = new Color(1.0f, 0.25f, 0.25f);
							m_FieldParticleSystemDictionary["monu"].transform.GetChild(i).GetComponent<ParticleSystem>().Stop();
							m_FieldParticleSystemDictionary["monu"].transform.GetChild(i).GetComponent<ParticleSystem>().Play();
						}
						m_FieldParticleSystemDictionary["monu_summon"].Play();
						yield return new WaitForSeconds(1.0f);
						for (int i = 0; i < m_FieldParticleSystemDictionary["monu"].transform.childCount; i++)
						{
							// After another second, the lights get a blue start colour and are
							// stopped, so none stays lit into the next round.
							m_FieldParticleSystemDictionary["monu"].transform.GetChild(i).GetComponent<ParticleSystem>().startColor = new Color(0.25f, 0.5f, 1.0f);
							m_FieldParticleSystemDictionary["monu"].transform.GetChild(i).GetComponent<ParticleSystem>().Stop();
						}
						// The counter holds 10 through these waits, which matches no case, so taps
						// are ignored until it returns to 0.
						yield return new WaitForSeconds(4.0f);
						m_GimicCntDictionary[obj.tag] = 0;
						break;
				}
				break;
		}

		yield return new WaitForSeconds(0.0f);
	}

	/// <summary>
	/// Shaking has no effect in this arena; the coroutine only yields once.
	/// </summary>
	protected override IEnumerator RunFieldShake()
	{
		// N/A
		yield return new WaitForSeconds(0.0f);
	}
}
