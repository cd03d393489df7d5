/*
 * Builds and runs battle field 8. Once the ObjectChecker callback fires for m_Str3DFieldPath, it
 * reparents the scene object under the game manager and caches its audio list, model, particle
 * root and three particle systems. It then hands the objects in m_FieldObjDictionary to the effect
 * manager's shader setup, and IsLoadDone becomes true only in that callback. The opening, gimmick
 * and shake coroutines play those cached particle systems by key, so they rely on the build
 * callback having run first.
 */
using System.Collections.Generic;
using Cute;
using DebugPage = Cute.DebugPage;
using UnityEngine;
using System.Collections;

public class GateField : BackGroundBase
{
    //属性定義-----------------------------------------------
    public override int FieldId { get{ return 8; } }

    // オブジェクト構築
    protected override void BattleFieldBuild()
    {
        // Everything inside the delegate runs later, as the ObjectChecker callback, so nothing
        // here is cached until it fires.
        BattleCoroutine.GetInstance().StartCoroutine(BackGroundBase.ObjectChecker(0.5f, this.m_Str3DFieldPath, delegate
        {
            this.Field = GameObject.Find(this.m_Str3DFieldPath);
            this.Field.transform.parent = GameMgr.GetIns().m_GameManagerObj.transform;
            this.m_GimicAudioList = this.Field.GetComponent<AudioList>().GimicAudioList;
            
            // Transform.FindChild returns null for a missing child, so any name here that does not
            // match the prefab hierarchy throws on the .gameObject or GetComponent access that
            // follows.
            this.m_FieldModel = this.Field.transform.FindChild("md_bf_gate_01").gameObject;
            this.m_FieldParticles = this.m_FieldModel.transform.FindChild("Particles08").gameObject;
            // The keys "plasma_gimic_1", "opening" and "shake" are the ones the coroutines below
            // index by. Dictionary.Add throws on a duplicate key, so building a second time on the
            // same instance would fail here.
            this.m_FieldParticleSystemDictionary.Add("plasma_gimic_1", this.m_FieldParticles.transform.FindChild("plasma_gimic_1").GetComponent<ParticleSystem>());
            this.m_FieldParticleSystemDictionary.Add("opening", this.m_FieldParticles.transform.FindChild("opening").GetComponent<ParticleSystem>());
            this.m_FieldParticleSystemDictionary.Add("shake", this.m_FieldParticles.transform.FindChild("shake").GetComponent<ParticleSystem>());

            // The keys are copied into a list first so the values can be gathered by index into a
            // plain GameObject list for the shader call.
            List<string> _keys = new List<string>(this.m_FieldObjDictionary.Keys);
            List<GameObject> _list = new List<GameObject>();
            for (int i = 0; i < this.m_FieldObjDictionary.Count; i++)
            {
                _list.Add(this.m_FieldObjDictionary[_keys[i]]);
            }

            // IsLoadDone is set only after the shader setup reports back, and the
            // SetShaderGlobalColorBG lookup is deferred to the same point.
            GameMgr.GetIns().GetEffectMgrIns().SetUIParticleShader(_list, delegate
            {
                this.SetShaderGlobalColorBG = this.Field.transform.FindChild("SetMaterialColorBGManager").GetComponent<SetShaderGlobalColorBG>();
                this.IsLoadDone = true;
            });
        }));
    }

    // 陣取りのビームが作動したというリクエスト(陣取りダメージエフェクト)
    public override void StartFieldSetEffect(Vector3 pos)
    {
        GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_FIELD_SET_8, pos);
    }

    // ユニットがエリアをタップした時のリクエスト
    public override void StartFieldTapEffect(int areaId, Vector3 pos)
    {
        // The base handling runs first, and the field-specific tap effect is added on top.
        base.StartFieldTapEffect(areaId, pos);  // 親クラスメソッドをコール
        GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_FIELD_TAP_8_1, pos);
    }

    // 戦闘開始演出
    protected override IEnumerator RunFieldOpening()
    {
        // START here and END at the end of the coroutine bracket the opening for the debug timing
        // page.
        Cute.Toolbox.DebugManager.DebugPage.m_BattleOPTimeType = Cute.DebugPage.CalcChangeTimeType.START;

        // The clip name is built from m_Str3DFieldNo. For example, a value of "8" gives
        // "se_field_8_appear_1" in the group "se_field_8".
        GameMgr.GetIns().GetSoundMgrIns().PlaySeByStr("se_field_" + this.m_Str3DFieldNo + "_appear_1", "se_field_" + this.m_Str3DFieldNo);

        this.m_FieldParticleSystemDictionary["opening"].Play();

        // The camera jumps to a fixed far pose and holds there for 2 s while the opening particles
        // play. It then eases over 2 s to the regular battle pose.
        this.m_BattleCamera.m_Camera.transform.localPosition = new Vector3(-20f, 80f, 700f);
        this.m_BattleCamera.m_Camera.transform.localRotation = Quaternion.Euler(new Vector3(-10f, 0f, 0f));

        yield return new WaitForSeconds(2f);

        GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_CAMERA_ZOOM_OUT);

        iTween.MoveTo(this.m_BattleCamera.m_Camera.gameObject,
            iTween.Hash("position", this.m_BattleCamera.BattleCameraPos,
                        "time", 2f,
                        "islocal", true,
                        "easetype", iTween.EaseType.easeInOutExpo));

        iTween.RotateTo(this.m_BattleCamera.m_Camera.gameObject,
            iTween.Hash("rotation", this.m_BattleCamera.BattleCameraRot,
                        "time", 2f,
                        "islocal", true,
                        "easetype", iTween.EaseType.easeInOutExpo));

        // END is recorded one wait after the tweens start, not after their 2 s run, so the
        // measured time excludes the final camera move.
        yield return new WaitForSeconds(0f);

        Cute.Toolbox.DebugManager.DebugPage.m_BattleOPTimeType = Cute.DebugPage.CalcChangeTimeType.END;
    }

    // フィールドギミック発動
    protected override IEnumerator RunFieldGimic(GameObject obj)
    {
        switch (obj.tag)
        {
            case "FieldGimic1":
                // The counter acts as a busy flag, where 0 means idle. While it is 1, further
                // triggers with this tag are ignored for the 1.5 s wait. The indexer throws if the
                // tag was never added to m_GimicCntDictionary.
                if (this.m_GimicCntDictionary[obj.tag] == 0)
                {
                    this.m_GimicCntDictionary[obj.tag]++;

                    this.m_FieldParticleSystemDictionary["plasma_gimic_1"].Play();

                    yield return new WaitForSeconds(1.5f);

                    this.m_GimicCntDictionary[obj.tag] = 0;
                }
                break;
        }

        // Tags other than "FieldGimic1" skip straight to this wait.
        yield return new WaitForSeconds(0f);
    }

    // フィールド震える演出
    protected override IEnumerator RunFieldShake()
    {
        // Shaking only replays the cached "shake" particle system and finishes after a single
        // zero-length wait.
        this.m_FieldParticleSystemDictionary["shake"].Play();

        yield return new WaitForSeconds(0f);
    }
}
