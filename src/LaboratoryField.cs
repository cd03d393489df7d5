/*
 * Builds and runs battle field 7. After the ObjectChecker callback fires, it caches the particle
 * root and three model parts in m_FieldObjDictionary, along with their Animators and two book
 * particle systems, then passes those objects to the shader setup before IsLoadDone becomes true.
 * The opening triggers the golem and moves the camera through an intermediate pose before easing
 * to the battle pose. The gimmick plays one of two golem threats at random and holds a busy flag
 * for that threat's duration. The shake drops the books and shakes the golem, then starts the book
 * particles 0.5 s later.
 */
using System.Collections.Generic;
using Cute;
using DebugPage = Cute.DebugPage;
using UnityEngine;
using System.Collections;

public class LaboratoryField : BackGroundBase
{
    //属性定義-----------------------------------------------
    public override int FieldId { get{ return 7; } }

    // オブジェクト構築
    protected override void BattleFieldBuild()
    {
        BattleCoroutine.GetInstance().StartCoroutine(BackGroundBase.ObjectChecker(0.5f, this.m_Str3DFieldPath, delegate
        {
            this.Field = GameObject.Find(this.m_Str3DFieldPath);
            this.Field.transform.parent = GameMgr.GetIns().m_GameManagerObj.transform;
            this.m_GimicAudioList = this.Field.GetComponent<AudioList>().GimicAudioList;
            
            this.m_FieldModel = this.Field.transform.FindChild("md_bf_labo_root").gameObject;
            this.m_FieldParticles = this.m_FieldModel.transform.FindChild("Particles07").gameObject;
            // The particle root is keyed by its own GameObject name, unlike the fixed keys below,
            // so its key follows the prefab's naming.
            this.m_FieldObjDictionary.Add(this.m_FieldParticles.name, this.m_FieldParticles);
            this.m_FieldObjDictionary.Add("golem", this.m_FieldModel.transform.FindChild("md_bf_labo_01_golem").gameObject);
            this.m_FieldObjDictionary.Add("bookfall_1", this.m_FieldModel.transform.FindChild("md_bf_labo_01_bookfall_1").gameObject);
            this.m_FieldObjDictionary.Add("bookfall_2", this.m_FieldModel.transform.FindChild("md_bf_labo_01_bookfall_2").gameObject);

            // These Animator lookups read back the entries added just above, so the Add calls must
            // come first. A part without an Animator yields null here, and the later SetTrigger
            // calls would then throw.
            this.m_FieldAnimatorDictionary.Add("golem", this.m_FieldObjDictionary["golem"].GetComponent<Animator>());
            this.m_FieldAnimatorDictionary.Add("bookfall_1", this.m_FieldObjDictionary["bookfall_1"].GetComponent<Animator>());
            this.m_FieldAnimatorDictionary.Add("bookfall_2", this.m_FieldObjDictionary["bookfall_2"].GetComponent<Animator>());

            this.m_FieldParticleSystemDictionary.Add("book_1", this.m_FieldParticles.transform.FindChild("book_1").GetComponent<ParticleSystem>());
            this.m_FieldParticleSystemDictionary.Add("book_2", this.m_FieldParticles.transform.FindChild("book_2").GetComponent<ParticleSystem>());

            // The list holds at least the particle root, the golem and both bookfall objects, so
            // all of them get the shader treatment before loading is marked done.
            List<string> _keys = new List<string>(this.m_FieldObjDictionary.Keys);
            List<GameObject> _list = new List<GameObject>();
            for (int i = 0; i < this.m_FieldObjDictionary.Count; i++)
            {
                _list.Add(this.m_FieldObjDictionary[_keys[i]]);
            }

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
        GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_FIELD_SET_7, pos);
    }

    // ユニットがエリアをタップした時のリクエスト
    public override void StartFieldTapEffect(int areaId, Vector3 pos)
    {
        base.StartFieldTapEffect(areaId, pos);  // 親クラスメソッドをコール
        GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_FIELD_TAP_7_1, pos);
    }

    // 戦闘開始演出
    protected override IEnumerator RunFieldOpening()
    {
        Cute.Toolbox.DebugManager.DebugPage.m_BattleOPTimeType = Cute.DebugPage.CalcChangeTimeType.START;
        
        GameMgr.GetIns().GetSoundMgrIns().PlaySeByStr("se_field_" + this.m_Str3DFieldNo + "_appear_1", "se_field_" + this.m_Str3DFieldNo);
        
        // The opening uses the same "Threat01" trigger as gimmick roll 1.
        this.m_FieldAnimatorDictionary["golem"].SetTrigger("Threat01");

        // The camera starts at a fixed pose and eases over 2 s (Quad) to an intermediate pose. The
        // 2 s wait below lets that move finish before the 2 s Expo move to
        // BattleCameraPos/BattleCameraRot begins.
        this.m_BattleCamera.m_Camera.transform.localPosition = new Vector3(-525f, 125f, -230f);
        this.m_BattleCamera.m_Camera.transform.localRotation = Quaternion.Euler(new Vector3(-25f, -105f, 98f));

        iTween.MoveTo(this.m_BattleCamera.m_Camera.gameObject,
            iTween.Hash("position", new Vector3(-240f, -60f, 20f),
                        "time", 2f,
                        "islocal", true,
                        "easetype", iTween.EaseType.easeInOutQuad));

        iTween.RotateTo(this.m_BattleCamera.m_Camera.gameObject,
            iTween.Hash("rotation", new Vector3(-30f, -105f, 98f),
                        "time", 2f,
                        "islocal", true,
                        "easetype", iTween.EaseType.easeInOutQuad));

        // Without this wait the second pair of tweens would start while the first is still
        // running.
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

        yield return new WaitForSeconds(0f);

        // END is set right after the final tweens start, so the debug time excludes their 2 s.
        Cute.Toolbox.DebugManager.DebugPage.m_BattleOPTimeType = Cute.DebugPage.CalcChangeTimeType.END;
    }

    // フィールドギミック発動
    protected override IEnumerator RunFieldGimic(GameObject obj)
    {
        switch (obj.tag)
        {
            case "FieldGimic1":

                // The counter acts as a busy flag, where 0 means idle. It stays at 1 for the
                // length of the chosen threat, so repeat triggers during that time are ignored.
                // The tag must already be a key in m_GimicCntDictionary.
                if (this.m_GimicCntDictionary[obj.tag] == 0)
                {
                    this.m_GimicCntDictionary[obj.tag]++;

                    // Unity's int Random.Range excludes its maximum, so rnd is 1 or 2 and both
                    // switch cases below are reachable. A roll of 2 plays, for example,
                    // "se_field_<no>_gim_2".
                    int rnd = Random.Range(1, 3);
                    
                    GameMgr.GetIns().GetSoundMgrIns().PlaySeByStr("se_field_" + this.m_Str3DFieldNo + "_gim_" + rnd, "se_field_" + this.m_Str3DFieldNo);
                    
                    switch (rnd)
                    {
                        case 1:
                            this.m_FieldAnimatorDictionary["golem"].SetTrigger("Threat01");
                            // Each wait matches its threat and keeps the busy flag set: 7.5 s
                            // after Threat01 and 2 s after Threat02.
                            yield return new WaitForSeconds(7.5f);
                            break;
                        case 2:
                            this.m_FieldAnimatorDictionary["golem"].SetTrigger("Threat02");
                            yield return new WaitForSeconds(2f);
                            break;
                    }

                    // The flag is cleared only after the threat's wait, which reopens the gimmick
                    // for the next trigger.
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
        // 本
        this.m_FieldAnimatorDictionary["bookfall_1"].SetTrigger("Fall");
        // Both book stacks and the golem are triggered in the same frame.
        this.m_FieldAnimatorDictionary["bookfall_2"].SetTrigger("Fall");
        // ゴーレム
        this.m_FieldAnimatorDictionary["golem"].SetTrigger("Shake");

        // The 0.5 s delay makes the book particles start after the fall animations are already
        // underway.
        yield return new WaitForSeconds(0.5f);

        // 本パーティクル
        this.m_FieldParticleSystemDictionary["book_1"].Play();
        this.m_FieldParticleSystemDictionary["book_2"].Play();

        yield return new WaitForSeconds(0f);
    }
}
