/*
 * Runs the two-pick class choice: setClass loads art, voice and shadow materials for the two given
 * classes, fills the two panels and slides them in. A click on either decide button records the
 * panel, slides the other away, plays the class voice and then requests the class through
 * setCardGet. If the data already holds a selected class that one is used directly; otherwise a
 * task request runs behind a loading screen, which return_ArenaClassChara closes before handing
 * the class to TwoPickUI.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cute;
using Toolbox = Cute.Toolbox;
using static Wizard.Data;

public class TwoPickUIClassSelect : MonoBehaviour {

    [SerializeField]
    TwoPickUI TwoPickUIClass;

    [SerializeField]
    NguiObjs TitleObj;

    [SerializeField]
    NguiObjs[] ClassObjs;

    [SerializeField]
    NguiObjs[] DecideBtnObjs;

    int[] classIds;
    /// <summary>
    /// 0 or 1, taken from the clicked button's name.
    /// </summary>
    int selectIdx;
    int classId;

    /// <summary>
    /// Rest positions captured in Start, keyed by object name, used as tween targets and as the
    /// base for off-screen offsets.
    /// </summary>
    IDictionary<string, Vector3> defPosList = new Dictionary<string, Vector3>();

    void Start(){

        TitleObj.labels[0].text = SystemText.Get("Arena_0007");
        DecideBtnObjs[0].labels[0].text = SystemText.Get("Arena_0029");
        DecideBtnObjs[1].labels[0].text = SystemText.Get("Arena_0029");

        // Recorded before anything is moved, so these hold the layout from the scene.
        defPosList["TitleObj"] = TitleObj.transform.localPosition;
        defPosList["ClassObj0"] = ClassObjs[0].transform.localPosition;
        defPosList["ClassObj1"] = ClassObjs[1].transform.localPosition;
        defPosList["ClassName0"] = ClassObjs[0].textures[2].transform.localPosition;
        defPosList["ClassName1"] = ClassObjs[1].textures[2].transform.localPosition;

        // Starts hidden: title 300 above, panels 1500 out to either side, names transparent.
        TitleObj.transform.localPosition = defPosList["TitleObj"] + Vector3.up * 300f;
        ClassObjs[0].transform.localPosition = defPosList["ClassObj0"] + Vector3.right * 1500f;
        ClassObjs[1].transform.localPosition = defPosList["ClassObj1"] + Vector3.left * 1500f;
        ClassObjs[0].textures[2].alpha = 0f;
        ClassObjs[1].textures[2].alpha = 0f;

        for (var i = 0; i < DecideBtnObjs.Length; i++){

            // Clearing first leaves one handler per button; both buttons share it and
            // OnClickDecideBtn tells them apart by name.
            DecideBtnObjs[i].buttons[0].onClick.Clear();
            DecideBtnObjs[i].buttons[0].onClick.Add(new EventDelegate(() =>{
                OnClickDecideBtn();
            }));
            // Buttons stay hidden until RunClassIn finishes.
            DecideBtnObjs[i].gameObject.SetActive(false);
        }
    }

    public void setClass(int[] ids){
        
        classIds = ids;

        // Each id adds four paths (base picture, shadow, name texture and an .acb sound file),
        // then two shared shadow materials follow, so two ids add ten paths.
        for (var i = 0; i < ids.Length; i++){

            TwoPickUIClass.assetPathList.Add(ResourcesManager.GetAssetTypePath(ids[i].ToString("00"), ResourcesManager.AssetLoadPathType.ClassCharaBase));
            TwoPickUIClass.assetPathList.Add(ResourcesManager.GetAssetTypePath(ids[i].ToString("00"), ResourcesManager.AssetLoadPathType.ClassCharaShadow2Pick));
            TwoPickUIClass.assetPathList.Add(ResourcesManager.GetAssetTypePath(DataMgr.GetNameTextureName(ids[i]), ResourcesManager.AssetLoadPathType.ClassCharaName));

            TwoPickUIClass.assetPathList.Add(string.Format("v/vo_btl_{0}.acb", ids[i].ToString("00")));
        }

        TwoPickUIClass.assetPathList.Add(ResourcesManager.GetAssetTypePath("class_shadow_common_player", ResourcesManager.AssetLoadPathType.ClassCharaMaterialMain));
        TwoPickUIClass.assetPathList.Add(ResourcesManager.GetAssetTypePath("class_shadow_common_enemy", ResourcesManager.AssetLoadPathType.ClassCharaMaterialMain));

        // Panels are filled only in the callback, after the whole group has loaded.
        StartCoroutine(ResourcesManager.LoadAssetGroupAsync(TwoPickUIClass.assetPathList, () =>{

            for (var i = 0; i < ids.Length; i++){

                // Panel 0 takes the player shadow material, any other panel the enemy one.
                var type = (i == 0) ? "player": "enemy";

                var base_img = ResourcesManager.LoadObject(ResourcesManager.GetAssetTypePath(ids[i].ToString("00"), ResourcesManager.AssetLoadPathType.ClassCharaBase, true)) as Texture;
                var shadow = ResourcesManager.LoadObject(ResourcesManager.GetAssetTypePath(ids[i].ToString("00"), ResourcesManager.AssetLoadPathType.ClassCharaShadow2Pick, true)) as Texture;

                var texture = ClassObjs[i].textures[0];
                texture.mainTexture = base_img;
                texture.material = null;

                // The loaded material receives the class shadow as its main texture and is shown
                // through the panel's second texture slot.
                var materialShadow = ResourcesManager.LoadObject<Material>(ResourcesManager.GetAssetTypePath("class_shadow_common_" + type, ResourcesManager.AssetLoadPathType.ClassCharaMaterialMain, true));
                ClassObjs[i].textures[1].material = materialShadow;
                materialShadow.SetTexture("_MainTex", shadow);

                ClassObjs[i].textures[2].mainTexture = ResourcesManager.LoadObject(ResourcesManager.GetAssetTypePath(DataMgr.GetNameTextureName(ids[i]), ResourcesManager.AssetLoadPathType.ClassCharaName, true)) as Texture;

                StartCoroutine(RunClassIn());
            }
        }));
    }
        
    /// <summary>
    /// Resets everything to its hidden start, waits a second, then slides the panels and names in
    /// with panel 1 trailing panel 0 by 0.1 seconds.
    /// </summary>
    IEnumerator RunClassIn(){
        
        TitleObj.transform.localPosition = defPosList["TitleObj"] + Vector3.up * 300f;
        ClassObjs[0].transform.localPosition = defPosList["ClassObj0"] + Vector3.right * 1500f;
        ClassObjs[1].transform.localPosition = defPosList["ClassObj1"] + Vector3.left * 1500f;
        // Names start 50 units right of rest and slide left while fading in.
        ClassObjs[0].textures[2].transform.localPosition = defPosList["ClassName0"] + Vector3.right * 50f;
        ClassObjs[1].textures[2].transform.localPosition = defPosList["ClassName1"] + Vector3.right * 50f;
        ClassObjs[0].textures[2].alpha = 0f;
        ClassObjs[1].textures[2].alpha = 0f;

        yield return new WaitForSeconds(1f);

        for (var i = 0; i < 2; i++){

            iTween.MoveTo(ClassObjs[i].gameObject, iTween.Hash("position", defPosList["ClassObj" + i], "time", .5f, "delay", i * .1f, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));
            TweenAlpha.Begin(ClassObjs[i].textures[2].gameObject, .3f, 1f).delay = i * .1f + .5f;
            iTween.MoveTo(ClassObjs[i].textures[2].gameObject, iTween.Hash("position", defPosList["ClassName" + i], "time", .3f, "delay", i * .1f + .5f, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));
        }

        iTween.MoveTo(TitleObj.gameObject, iTween.Hash("position", defPosList["TitleObj"], "time", .5f, "delay", .2f, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));

        // This wait covers the longest tween: panel 1's name starts at 0.6 seconds and lasts 0.3,
        // ending at 0.9, before the buttons appear at 1 second.
        yield return new WaitForSeconds(1f);

        for (var i = 0; i < 2; i++){

            DecideBtnObjs[i].gameObject.SetActive(true);
        }
    }

    IEnumerator RunClassOut(){

        for (var i = 0; i < 2; i++){

            DecideBtnObjs[i].gameObject.SetActive(false);
            TweenAlpha.Begin(ClassObjs[i].textures[2].gameObject, .5f, 0f);
        }

        iTween.MoveTo(TitleObj.gameObject, iTween.Hash("position", defPosList["TitleObj"] + Vector3.up * 300f, "time", .5f, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));
        // The chosen panel moves to local x 0 while the other leaves 1000 units past its rest x,
        // rightward for panel 1 and leftward for panel 0.
        iTween.MoveTo(ClassObjs[selectIdx].gameObject, iTween.Hash("x", 0f, "time", .5f, "islocal", true, "easetype", iTween.EaseType.easeInOutExpo));

        if (selectIdx == 0) {
            iTween.MoveTo(ClassObjs[1].gameObject, iTween.Hash("x", defPosList["ClassObj1"].x + 1000f, "time", .5f, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));
        } else {
            iTween.MoveTo(ClassObjs[0].gameObject, iTween.Hash("x", defPosList["ClassObj0"].x - 1000f, "time", .5f, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));
        }

        // Waits out the half-second moves before the voice, then a further second before
        // requesting the class.
        yield return new WaitForSeconds(.5f);

        GameMgr.GetIns().GetSoundMgrIns().PlayVoice(Voice.TYPE.SELECT, classId);

        yield return new WaitForSeconds(1f);

        setCardGet(classId);
    }

    /// <summary>
    /// クラスキャラアイコンセット
    /// </summary>
    /// <param name="id">クラスID</param>
    public void setCharaIcon(int id){
        
        // Only stores the id; nothing is drawn here.
        classId = id;
    }

    /// <summary>
    /// The parameter hides the field: the request sends the parameter, while the else branch
    /// overwrites the field with the class already in the data.
    /// </summary>
    public void setCardGet(int classId){

        // Missing class info or a selected id of 0 means no class is chosen yet, so a request is
        // made; its callback name matches return_ArenaClassChara below.
        if(Wizard.Data.TwoPickInfo.classInfo == null || Wizard.Data.TwoPickInfo.classInfo.selectedClassId == 0){
            TaskManager.GetInstance().StartArenaClassCharaChooseData(gameObject, "return_ArenaClassChara", classId);

            UIManager.GetInstance().createInSceneLoading();

        }else{
            
            // A class already in the data takes precedence over the argument, and the callback
            // runs at once.
            this.classId = Wizard.Data.TwoPickInfo.classInfo.selectedClassId;
            return_ArenaClassChara();
        }
    }

    void return_ArenaClassChara(){

        // Closes the loading screen opened by setCardGet, then passes the field classId on.
        UIManager.GetInstance().closeInSceneLoading();

        TwoPickUI.GetInstance().ClassCharaSet(classId);
    }

    #region BUTTON_CALLBACK

    void OnClickDecideBtn(){

        // Btn0 and Btn1 map to panels 0 and 1; any other name keeps the previous selectIdx.
        switch(UIButton.current.name){
        case "Btn0": selectIdx = 0; break;
        case "Btn1": selectIdx = 1; break;
        }

        this.classId = classIds[selectIdx];
        GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);

        StartCoroutine(RunClassOut());
    }

    #endregion
}
