/*
 * Builds and animates a volcano battle field. Once the field object appears, it locates the
 * field's model, particles and audio, then drives the opening flyover, the tap effects and a
 * repeatable gimmick on the object stored as obj1. BattleFieldBuild fills m_FieldObjDictionary and
 * m_FieldParticleSystemDictionary under fixed keys, and RunFieldOpening, RunFieldGimic and
 * RunFieldShake index those same keys, so they need the build to have run first. The counter
 * m_GimicCntDictionary["FieldGimic1"] is shared: RunFieldGimic advances and resets it, and
 * RunFieldShake only shakes obj1 while it is below 4.
 */
using UnityEngine;
using static Cute.DebugManager;
using System.Collections;
using System.Collections.Generic;
using Wizard.Battle.View.Vfx;

public class VolcanoField : BackGroundBase
{
    #region フィールド固有のデータ
    static Dictionary<string, int> fieldGimicTable;
    #endregion

    #region バトルマネージャーにフィールドOP実行要求を出す処理
    public override int FieldId
    {
        get { return 3; }
    }
	
	protected override void BattleFieldBuild()
	{
		// All setup runs inside the callback passed to ObjectChecker with m_Str3DFieldPath, so
		// Field and both dictionaries are filled only when that callback fires.
		BattleCoroutine.GetInstance().StartCoroutine( ObjectChecker( 0.5f, m_Str3DFieldPath, () => 
		{
			Field = GameObject.Find(m_Str3DFieldPath);
			Field.transform.parent = GameMgr.GetIns().m_GameManagerObj.transform;
			m_GimicAudioList = Field.GetComponent<AudioList>().GimicAudioList;
			
			m_FieldModel = Field.transform.FindChild("md_bf_vlca_root").gameObject;
			m_FieldParticles = m_FieldModel.transform.FindChild("Particles03").gameObject;
			
			// Dictionary.Add throws on a key that is already present, and these keys (obj1,
			// pillar1-3, obj1_fog, obj1_stay, obj1_shake) are the exact strings the coroutines
			// below index with.
			m_FieldObjDictionary.Add( m_FieldParticles.name, m_FieldParticles );
			m_FieldObjDictionary.Add( "obj1",  m_FieldModel.transform.FindChild("md_bf_vlca_01_obj1").gameObject);
			m_FieldParticleSystemDictionary.Add( "pillar1", m_FieldParticles.transform.FindChild("pillar1").GetComponent<ParticleSystem>() );
			m_FieldParticleSystemDictionary.Add( "pillar2", m_FieldParticles.transform.FindChild("pillar2").GetComponent<ParticleSystem>() );
			m_FieldParticleSystemDictionary.Add( "pillar3", m_FieldParticles.transform.FindChild("pillar3").GetComponent<ParticleSystem>() );
			m_FieldParticleSystemDictionary.Add( "obj1_fog",  m_FieldParticles.transform.FindChild("obj1_fog").GetComponent<ParticleSystem>());
			m_FieldParticleSystemDictionary.Add( "obj1_stay",  m_FieldParticles.transform.FindChild("obj1_stay").GetComponent<ParticleSystem>());
			m_FieldParticleSystemDictionary.Add( "obj1_shake",  m_FieldParticles.transform.FindChild("obj1_shake").GetComponent<ParticleSystem>());
			
			// Collects every registered field object into a list for SetUIParticleShader; with the
			// entries above, that is the Particles03 object and obj1.
			var keys = new List<string>(m_FieldObjDictionary.Keys);
			List<GameObject> TargetGameObjects = new List<GameObject>();
			for(int i = 0; i < m_FieldObjDictionary.Count; i++)
			{
				TargetGameObjects.Add(m_FieldObjDictionary[keys[i]]);
			}
			// IsLoadDone is set only in this completion callback, after the SetShaderGlobalColorBG
			// lookup, so load completion waits on the shader setup.
			GameMgr.GetIns().GetEffectMgrIns().SetUIParticleShader(TargetGameObjects, ()=>
			{
				//シェーダトリガー乗せる方式
				this.SetShaderGlobalColorBG = Field.transform.FindChild("SetMaterialColorBGManager").GetComponent<SetShaderGlobalColorBG>();
				
				IsLoadDone = true;
			}, true, true);
		}));
	}
    #endregion

    //Battle中専用エフェクト

    #region フィールドセットのエフェクト再生（フィールド毎にオーバーライド）
    public override void StartFieldSetEffect( Vector3 pos )
    {
        GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_FIELD_SET_3, pos, null);
    }
    #endregion

    #region フィールドタップのエフェクト再生（フィールド毎にオーバーライド）
    //フィールドの各エリア[案0]
    /// AreaID = 1
    ///     テキスト：このお店で使うと特効です！
    /// AreaID = 2
    ///     テキスト：補強を掛けてくれるフィールド特効があります。
    public override void StartFieldTapEffect( int areaId, Vector3 pos )
    {
        // The base tap effect always runs first; areas 1 and 2 add their own effect on top, and
        // any other areaId gets only the base one.
        base.StartFieldTapEffect(areaId, pos);
        switch(areaId)
        {
            case 1:
                GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_FIELD_TAP_3_1, pos, null);
                break;
            case 2:
                GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_FIELD_TAP_3_2, pos, null);
                break;
        }
        
    }
    #endregion

    #region フィールドOPの実行
    protected override IEnumerator RunFieldOpening()
    {
		Cute.Toolbox.DebugManager.DebugPage.m_BattleOPTimeType = Cute.DebugPage.CalcChangeTimeType.START;
		
		GameMgr.GetIns().GetSoundMgrIns().PlaySeByStr("se_field_" + m_Str3DFieldNo + "_appear_1", "se_field_" + m_Str3DFieldNo);
		
		// obj1 starts at height 1.5, above the resting height of 0.5299267 that the opening's last
		// tween and the gimmicks return it to.
		m_FieldObjDictionary["obj1"].transform.localPosition = new Vector3(1.308078f, 1.5f, -0.4518712f);
		
		m_BattleCamera.m_Camera.transform.localPosition = new Vector3(840, -30, -100);
        m_BattleCamera.m_Camera.transform.localRotation = Quaternion.Euler(new Vector3(-50, -30, 37));
        // The camera is placed at the first of these three points and follows the GetBezierQuad
        // path for 2 seconds while rotating.
        Vector3[] path = MotionUtils.GetBezierQuad(new Vector3(840, -30, -100), new Vector3(720, 450, -100), new Vector3(20, 240, -80), 10);
		
		iTween.MoveTo(m_BattleCamera.m_Camera.gameObject, iTween.Hash("path", path, "movetopath", false, "time", 2.0f, "islocal", true, "easetype", iTween.EaseType.easeInOutQuad));
        iTween.RotateTo(m_BattleCamera.m_Camera.gameObject, iTween.Hash("rotation", new Vector3(-20, -75, 85), "time", 2.0f, "islocal", true, "easetype", iTween.EaseType.easeInOutQuad));
		
		GameMgr.GetIns().GetSoundMgrIns().PlaySeByStr(m_GimicAudioList[1], "se_field_" + m_Str3DFieldNo);
        // Pillars start in the order 2, 3, 1, half a second apart, and one more second passes
        // before the camera heads back.
        m_FieldParticleSystemDictionary["pillar2"].Play();
        
        yield return new WaitForSeconds(0.5f);
        
        m_FieldParticleSystemDictionary["pillar3"].Play();
		
		yield return new WaitForSeconds(0.5f);
		
        m_FieldParticleSystemDictionary["pillar1"].Play();
		
		yield return new WaitForSeconds(1.0f);
		
		GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_CAMERA_ZOOM_OUT);

		// The camera returns to BattleCameraPos and BattleCameraRot over 2 seconds; the 4-second
		// wait after this outlasts the tween.
		iTween.MoveTo(m_BattleCamera.m_Camera.gameObject, iTween.Hash("position", m_BattleCamera.BattleCameraPos, "time", 2.0f, "islocal", true, "easetype", iTween.EaseType.easeInOutExpo) );
		iTween.RotateTo(m_BattleCamera.m_Camera.gameObject, iTween.Hash("rotation", m_BattleCamera.BattleCameraRot, "time", 2.0f, "islocal", true, "easetype", iTween.EaseType.easeInOutExpo) );
		
		yield return new WaitForSeconds(4.0f);

		m_FieldParticleSystemDictionary["obj1_stay"].Play();
		m_FieldParticleSystemDictionary["obj1_fog"].Play();

		// obj1 descends from 1.5 to its resting height over 2 seconds, but the coroutine does not
		// wait for this, so END is recorded while the descent is still running.
		iTween.MoveTo(m_FieldObjDictionary["obj1"], iTween.Hash("position", new Vector3(1.308078f, 0.5299267f, -0.4518712f), "time", 2.0f, "islocal", true, "easetype", iTween.EaseType.linear));
        
		yield return new WaitForSeconds(0f);
		
		Cute.Toolbox.DebugManager.DebugPage.m_BattleOPTimeType = Cute.DebugPage.CalcChangeTimeType.END;
    }
    #endregion

    #region フィールドギミックの実行
    protected override IEnumerator RunFieldGimic( GameObject obj )
    {
		// This sound plays on every call, before the tag or the counter is checked.
		GameMgr.GetIns().GetSoundMgrIns().PlaySeByStr("se_field_" + m_Str3DFieldNo + "_gim_1", "se_field_" + m_Str3DFieldNo);
		
        switch( obj.tag ) {
            case "FieldGimic1":
				// The counter rises by one per trigger. Values 0 to 3 give a growing shake, and
				// value 4 sets off the eruption. During the eruption the counter sits at 5, so
				// further triggers fall to default and only play the sound.
				switch(m_GimicCntDictionary[ obj.tag ])
				{
					case 0:
					case 1:
					case 2:
					case 3:
						m_GimicCntDictionary[ obj.tag ]++;

                        m_FieldParticleSystemDictionary["obj1_shake"].Play();
                        iTween.Stop(m_FieldObjDictionary["obj1"]);
                        // The shake amount scales with the new count: after the first trigger
                        // (count 1) it is 0.005 on x and z, and after the fourth (count 4) it is
                        // 0.02.
                        iTween.ShakePosition(m_FieldObjDictionary["obj1"], iTween.Hash("amount", new Vector3(0.005f, 0.0f, 0.005f) * m_GimicCntDictionary[ obj.tag ], "time", 0.5f));
						// After the 0.5-second shake, a 0.1-second move snaps obj1 back to its
						// resting position.
						iTween.MoveTo(m_FieldObjDictionary["obj1"], iTween.Hash("position", new Vector3(1.308078f, 0.5299267f, -0.4518712f), "time", 0.1f, "delay", 0.5f, "islocal", true) );
						GameMgr.GetIns().GetSoundMgrIns().PlaySeByStr(m_GimicAudioList[0], "se_field_" + m_Str3DFieldNo);
					break;
					case 4:
						m_GimicCntDictionary[ obj.tag ]++;

                        m_FieldParticleSystemDictionary["obj1_shake"].Play();
						m_FieldParticleSystemDictionary["obj1_stay"].Stop();
						
                        // The count is now 5, so this shake is 0.025 on x and z; obj1 then sinks
                        // to height -1 with easeInExpo.
                        iTween.ShakePosition(m_FieldObjDictionary["obj1"], iTween.Hash("amount", new Vector3(0.005f, 0.0f, 0.005f) * m_GimicCntDictionary[ obj.tag ], "time", 0.5f));
						iTween.MoveTo(m_FieldObjDictionary["obj1"], iTween.Hash("position", new Vector3(1.308078f, -1.0f, -0.4518712f), "time", 0.5f, "delay", 0.5f, "islocal", true, "easetype", iTween.EaseType.easeInExpo) );
                        GameMgr.GetIns().GetSoundMgrIns().PlaySeByStr(m_GimicAudioList[0], "se_field_" + m_Str3DFieldNo);

						yield return new WaitForSeconds(1.0f);

                        m_FieldParticleSystemDictionary["pillar1"].Play();

						// A camera shake is registered with the battle's VfxMgr, followed after a
						// 0.5-second wait by ShakeComplete.
						m_BtlMgrIns.VfxMgr.RegisterImmediateVfx(m_BattleCamera.ShakeCamera(Vector3.one*0.1f, 0.5f, 0));
						m_BtlMgrIns.VfxMgr.RegisterImmediateVfx(SequentialVfxPlayer.Create(
                            WaitVfx.Create(0.5f),
                            m_BattleCamera.ShakeComplete()
                        ));
						
						yield return new WaitForSeconds(5.0f);
						
						m_FieldParticleSystemDictionary["obj1_fog"].Play();
						
						// After 5 seconds, obj1 is put back at height 1.5 and lowered to rest over
						// 2 seconds, repeating the opening's descent.
						m_FieldObjDictionary["obj1"].transform.localPosition = new Vector3(1.308078f, 1.5f, -0.4518712f);
						iTween.MoveTo(m_FieldObjDictionary["obj1"], iTween.Hash("position", new Vector3(1.308078f, 0.5299267f, -0.4518712f), "time", 2.0f, "islocal", true, "easetype", iTween.EaseType.linear));

						yield return new WaitForSeconds(2.0f);

						// The counter is reset to 0 only after the 2-second descent, so triggers
						// and RunFieldShake stay idle until obj1 is back in place.
						m_GimicCntDictionary[ obj.tag ] = 0;
						m_FieldParticleSystemDictionary["obj1_stay"].Play();
					break;
					default:
					break;
				}
				
            break;
            default:
            break;
        }
        
        yield return new WaitForSeconds(0f);
    }
    #endregion

    #region フィールドのオブジェクト用の処理
    //ボカノの処理
    protected override IEnumerator RunFieldShake()
    {
		// The shake is skipped while the counter is 4 or more, which covers the eruption (counter
		// 5) and the state just before it. Otherwise it is a fixed 0.01 on x and z for 0.8
		// seconds, after which obj1 snaps back to rest.
		if(m_GimicCntDictionary[ "FieldGimic1" ] < 4){
			m_FieldParticleSystemDictionary["obj1_shake"].Play();
			iTween.ShakePosition(m_FieldObjDictionary["obj1"], iTween.Hash("amount", new Vector3(0.01f, 0.0f, 0.01f), "time", 0.8f));
			iTween.MoveTo(m_FieldObjDictionary["obj1"], iTween.Hash("position", new Vector3(1.308078f, 0.5299267f, -0.4518712f), "time", 0.1f, "delay", 0.8f, "islocal", true) );
		}
        yield return new WaitForSeconds(0f);
    }
    #endregion
}
