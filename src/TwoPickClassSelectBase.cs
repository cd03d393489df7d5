/*
 * Drives a three-choice class selection screen. setClass loads each candidate's skin thumbnail and
 * voice bank, fills the view's class entries, and fades them in once the decide-button particle
 * shader is ready. Tapping an entry slides it to a fixed centre position, fades the others, shows
 * its description and loads its leader-select voice; tapping the screen, Escape or the registered
 * back-button event reverses this. Deciding plays an exit animation, then either asks the subclass
 * to send the choice to the server or reuses an already selected class, and finally passes the
 * class id to DecideAction. Subclasses supply the asset list, class info, back-button setup and
 * network call, and Init must run before setClass.
 */
using System.Collections;
using Cute;
using UnityEngine;
using Toolbox = Cute.Toolbox;
using System.Collections.Generic;
using Wizard;

using static Wizard.Data;
using Wizard.Scripts.Network.Data.CardListData;
using Wizard.Scripts.Network.Data.TableData.Arena.TwoPick;
using Wizard.Scripts.Network.Data.TaskData.Battle.TutorialBattle;

//-----------------------------------------------
public abstract class TwoPickClassSelectBase : MonoBehaviour {

    /// <summary>
    /// Callback that receives the final class id once the choice is confirmed, either after the
    /// server reply or directly when a class was already selected.
    /// </summary>
    public delegate void ClassDecideAction(int selectedId);
    /// <summary>
    /// Only subclasses can read it, and it must be set before the selection finishes, since
    /// return_ArenaClassChara invokes it directly.
    /// </summary>
    public ClassDecideAction DecideAction { protected get; set; }
	public GameObject ParentObject { get; set; }
    //読み込んだアセットとリソースの解放用
    public List<string> LoadAssetList { get; set; }
    protected UICardList _uiCardList;
    /// <summary>
    /// Set by Init from a component on the same GameObject; every other method reads the view
    /// through it, so Init has to run first.
    /// </summary>
    protected TwoPickClassSelectView _viewData;
	/// <summary>
	/// Ids passed to setClass, in the same order as the view's ClassObjs entries, so index i here
	/// matches ClassObjs[i].
	/// </summary>
	private int[] classIds = null;
	/// <summary>
	/// Id and ClassObjs index of the tapped entry, set by onClickClassImage; Connect may replace
	/// the id with the selection reported by GetClassInfo.
	/// </summary>
	private int _selectClassId = 0;
	private int _selectClassIndex = 0;
	/// <summary>
	/// Voice loaded for the current pick, kept so it can be unloaded when another class is tapped,
	/// the pick is reversed or the object is destroyed.
	/// </summary>
	private string _emotionVoiceStr;
    /// <summary>
    /// Local position the tapped entry slides to.
    /// </summary>
    private static readonly Vector3 CLASS_CENTER_POS = new Vector3(-213,-65,0);
    /// <summary>
    /// Index constants for the three entries; LEFT and CENTER are also reused as indices into the
    /// click delegate's parameters, and LEFT as the texture index.
    /// </summary>
    private const int LEFT	= 0;    // リストにアクセスする際に使用
    private const int CENTER    = 1;    // リストにアクセスする際に使用
    private const int RIGHT     = 2;    // リストにアクセスする際に使用

    /// <summary>
    /// Indices into each entry's NguiObjs.labels array.
    /// </summary>
    private const int CLASS_NAME_LABEL = 0; //クラスの名前用ラベル
    private const int LEARDER_NAME_LABEL = 1; //リーダーの名前用ラベル

    private const int CLASS_ICON = 0; //クラスのアイコン用スプライト

    /// <summary>
    /// Number of entries handled; the saved-position array, the alpha reset and the fade-in loop
    /// all expect ClassObjs to hold at least this many.
    /// </summary>
    private const int CLASS_MAX = 3; //選択肢の最大数

    /// <summary>
    /// Offset added when placing the class name label beside its icon.
    /// </summary>
    private const int CLASS_ICON_WIDTH = 21;//クラスアイコンの幅
    /// <summary>
    /// The selected entry's panel is raised above the others so it draws on top while it moves.
    /// </summary>
    private const int SELECTED_CLASS_DEPTH = 20;//選択されたクラスのdepth
    private const int CLASS_DEFAULT_DEPTH = 10;//選択されていないクラスのdepth
    private const string TWEEN_NAME = "class_move"; //移動させる際のTweenName
    /// <summary>
    /// Class name labels wider than this are clamped to it and switched to shrink their content.
    /// </summary>
    private const int CLASS_NAME_WIDTH_LIMIT = 290; //クラスの名前ラベルの限界

    /// <summary>
    /// Local positions captured in Init; ReverseToClassSelect slides the selected entry back to its
    /// own slot.
    /// </summary>
    private Vector3[] _defPositionArray = new Vector3[CLASS_MAX];

    /// <summary>
    /// True while an entry is moving; taps, background taps and reversals are ignored until an
    /// iTween completion handler clears it.
    /// </summary>
    private bool _bClassMove	= false; //クラスが移動中かどうか
    /// <summary>
    /// Set in OnDestroy so the asynchronous asset-load callback in setClass returns before touching
    /// view objects that are being torn down.
    /// </summary>
    private bool _bOnDestory = false;

	/// <summary>準備用背景オブジェクト取得</summary>
	protected abstract GameObject GetUIBaseGameObject();
    /// <summary>
    /// List owned by the subclass that collects loaded asset paths so they can be released later;
    /// setClass appends to it.
    /// </summary>
    protected abstract List<string> GetLoadAssetList();
	/// <summary>クラス情報を取得</summary>
	protected abstract CandidateClass GetClassInfo();
    /// <summary>背景非表示ボタン設定</summary>
    protected abstract void SetBackButton();
    /// <summary>クラス選択通信</summary>    
    protected abstract void ConnectTask(GameObject sendObj, string msg, int classId);
    //クラスを選択したかどうか
    private bool _isClassChoice = false;
    //-----------------------------------------------
    public void Init()
    {
        // Caches the view, saves the default positions, hides the choice panel, and makes all
        // entries active but fully transparent so RunClassIn can fade them in.
        this._viewData = gameObject.GetComponent<TwoPickClassSelectView>();
        //タイトルの取得
		_viewData.TitleObj.labels[CLASS_NAME_LABEL].text = Wizard.Data.SystemText.Get("Arena_0007");

        //オリジナルの位置を保存しておく
        _defPositionArray[LEFT]     = _viewData.ClassObjs[LEFT].transform.localPosition;
        _defPositionArray[CENTER]   = _viewData.ClassObjs[CENTER].transform.localPosition;
        _defPositionArray[RIGHT]    = _viewData.ClassObjs[RIGHT].transform.localPosition;

        //クラスの選択肢の初期化
        _viewData.ChoiceBaseObject.SetActive(false);

		// クラス表示は初期化時に行う
		_viewData.ClassObjs[LEFT].gameObject.SetActive( true );
		_viewData.ClassObjs[CENTER].gameObject.SetActive( true );
		_viewData.ClassObjs[RIGHT].gameObject.SetActive( true );

		// Alpha 0 on each entry's panel hides it until RunClassIn tweens it to 1; the entries stay
		// active while hidden.
		UIPanel[] classPanels = new UIPanel[CLASS_MAX];
        for (int i = 0; i < CLASS_MAX; i++)
        {
            classPanels[i] = _viewData.ClassObjs[i].GetComponent<UIPanel>();
            classPanels[i].alpha = 0;
        }

        // DecideButton confirms the pick and ImageButton, the background, cancels it.
        _viewData.DecideButton.onClick.Add(new EventDelegate(() =>
        {
            OnClickDecide();
        }));
        _viewData.ImageButton.onClick.Add(new EventDelegate(() =>
        {
            OnClickScreen();
        }));
    }

	/// <summary>
	/// Escape acts as back only while the global back key is disabled, which onClickClassImage does
	/// after a pick; it then reverses the choice.
	/// </summary>
	void Update()
	{
		if(!GameMgr.InputMgrIns().isBackKeyEnable && Input.GetKeyDown(KeyCode.Escape))
		{
			ReverseToClassSelect();
		}
	}

    //Destroyされるタイミング
    void OnDestroy()
    {
        // Restores the back button, sets the flag that stops a pending asset-load callback, and
        // unloads the selection voice if one is still loaded.
        SetBackButton();

        _bOnDestory = true;
        UIManager.GetInstance().closeInSceneLoading(true);
        if (!string.IsNullOrEmpty(_emotionVoiceStr))
        {
            GameMgr.GetIns().GetSoundMgrIns().UnloadVoice(_emotionVoiceStr);
            _emotionVoiceStr = null;
        }
    }

    //-----------------------------------------------
    public void setClass( int[] ids ) {

        // Entries are filled in the order of ids, so ids must not have more elements than the
        // view's ClassObjs; the array is kept for the tap and reverse loops.
        classIds = ids;

        ClassCharacterMasterData[] classMasters = new ClassCharacterMasterData[ids.Length];

        List<string> loadAssetList = new List<string>();
        for( int i=0; i<ids.Length; i++ ) {

            //表示するクラス分のデータを生成
            classMasters[i] = GameMgr.GetIns().GetDataMgrIns().GetCharaPrmByClassId(ids[i], true);

			// Two assets per class: the skin thumbnail and the character's battle voice cue sheet,
			// e.g. chara_id 3 gives "v/vo_btl_03.acb".
			loadAssetList.Add( ResourcesManager.GetAssetTypePath( classMasters[i].skin_id.ToString("00"), ResourcesManager.AssetLoadPathType.ClassCharaSkinThumbnail, false ) );
			loadAssetList.Add( string.Format( "v/vo_btl_" + "{0}" + ".acb", classMasters[i].chara_id.ToString("00") ) );
        }

       

        // A loading indicator covers the screen until every asset in the group has loaded.
        UIManager.GetInstance().createInSceneCenterLoading(false, false, true);
        UIManager.GetInstance().StartCoroutine( ResourcesManager.LoadAssetGroupAsync( loadAssetList, () => {
			
            UIManager.GetInstance().closeInSceneCenterLoading(true);

            //リソースのPathをリストに入れる
            GetLoadAssetList().AddRange(loadAssetList);
			//OnDestroyのタイミングで終了していたら処理しない
			if(_bOnDestory){
				return;
			}
                
            // For each class, shows its thumbnail, name and leader labels with class colouring,
            // fits the name beside the icon, and registers the tap handler.
            for (int i = 0; i < ids.Length; i++)
			{
				Texture texture = ResourcesManager.LoadObject( ResourcesManager.GetAssetTypePath( classMasters[i].skin_id.ToString("00"), ResourcesManager.AssetLoadPathType.ClassCharaSkinThumbnail, true ), true ) as Texture;
                UITexture texImage = _viewData.ClassObjs[i].textures[LEFT];
                texImage.mainTexture = texture;
                texImage.material = null;



                _viewData.ClassObjs[i].labels[CLASS_NAME_LABEL].text = classMasters[i]._className;
                _viewData.ClassObjs[i].labels[LEARDER_NAME_LABEL].text = classMasters[i].chara_name;

                //文字の枠線と色の設定
                ClassCharaPrm.SetClassLabelSetting(_viewData.ClassObjs[i].labels[CLASS_NAME_LABEL], (CardBasePrm.ClanType)classMasters[i].class_id);
                ClassCharaPrm.SetClassLabelSetting(_viewData.ClassObjs[i].labels[LEARDER_NAME_LABEL], (CardBasePrm.ClanType)classMasters[i].class_id);
            
                if (_viewData.ClassObjs[i].labels[CLASS_NAME_LABEL].width > CLASS_NAME_WIDTH_LIMIT){
                    _viewData.ClassObjs[i].labels[CLASS_NAME_LABEL].overflowMethod = UILabel.Overflow.ShrinkContent;
                    _viewData.ClassObjs[i].labels[CLASS_NAME_LABEL].width = CLASS_NAME_WIDTH_LIMIT;
                }

                // Places the name label left of centre by half its width, then shifts it by the
                // icon offset; e.g. a 290-wide label lands at x = -145 + 21 = -124.
                Vector3 pos = new Vector3( -_viewData.ClassObjs[i].labels[CLASS_NAME_LABEL].width/2 + +CLASS_ICON_WIDTH, _viewData.ClassObjs[i].labels[CLASS_NAME_LABEL].gameObject.transform.localPosition.y,0);
                _viewData.ClassObjs[i].labels[CLASS_NAME_LABEL].gameObject.transform.localPosition = pos;
                _viewData.ClassObjs[i].sprites[CLASS_ICON].spriteName = ClassCharaPrm.GetIconSpriteName((CardBasePrm.ClanType)classMasters[i].class_id);

                // NGUI delegate bound by method name; its parameters 0 and 1 receive the class id
                // and the entry index that onClickClassImage expects.
                EventDelegate delegate001 = new EventDelegate(this,"onClickClassImage");
				delegate001.parameters[LEFT].value = classMasters[i].class_id;
                delegate001.parameters[CENTER].value = i;
                _viewData.ClassObjs[i].GetComponent<UIButton>().onClick.Add(delegate001);

                // Started inside the loop, so one fade-in coroutine runs per class.
                StartCoroutine(RunClassIn());
            }

        }, true ) );

    }

    /// <summary>
    /// Waits until the decide button's wait effect has had its UI particle shader set, counted
    /// through the callback, then fades in the title's parent and all entries over half a second.
    /// </summary>
    IEnumerator RunClassIn()
    {
        int loadEffectMax = 0;
        int loadedEffectNum = 0;

        loadEffectMax++;

        // The wait effect stays hidden until a picked class reaches the centre in
        // OnCompleteClassCenterMove.
        _viewData.DecideButtonWaitEffectObject.SetActive(false);
        GameMgr.GetIns().GetEffectMgrIns().SetUIParticleShader(_viewData.DecideButtonWaitEffectObject, () => { loadedEffectNum++; } , false, false);

        // Polls once per frame; with one effect expected, it exits after the callback has fired
        // once.
        while (true)
        {
            if (loadedEffectNum == loadEffectMax){
                break;
            }
            yield return null;
        }

        TweenAlpha.Begin(_viewData.TitleObj.transform.parent.gameObject, 0.5f, 1);
        for (int i = 0; i < CLASS_MAX; i++)
        {
            TweenAlpha.Begin(_viewData.ClassObjs[i].gameObject, 0.5f, 1);
        }

    }

    /// <summary>
    /// Ignored while an entry is moving. Otherwise it records the pick, slides the tapped button to
    /// CLASS_CENTER_POS, raises and disables it, swaps in its leader-select voice, fades the other
    /// entries, shows the class description, and routes the back key to ReverseToClassSelect.
    /// </summary>
    public void onClickClassImage(int inClassId, int inClassIndex)
    {
        if (_bClassMove == false)
        {
            _selectClassId = inClassId;
            _selectClassIndex = inClassIndex;

            _isClassChoice = true;

            GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
            // UIButton.current is the button whose click is being handled, which is the tapped
            // entry.
            GameObject btn = UIButton.current.gameObject;
            iTween.MoveTo(btn.gameObject, iTween.Hash("name", TWEEN_NAME, "position", CLASS_CENTER_POS, "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.easeOutExpo, "oncomplete", "OnCompleteClassCenterMove", "oncompletetarget", gameObject));
            GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_WINDOW_MOVE);
            // Set after the tween starts; OnCompleteClassCenterMove clears it when the move ends.
            _bClassMove = true;

			btn.GetComponent<UIPanel>().depth = SELECTED_CLASS_DEPTH;
			btn.GetComponent<UIButton>().isEnabled = false;

			ClassCharacterMasterData classMaster = GameMgr.GetIns().GetDataMgrIns().GetCharaPrmByClassId(inClassId, true);
			int skinId = classMaster.skin_id;
			// Any previously loaded selection voice is released before the new one is loaded.
			if (!string.IsNullOrEmpty(_emotionVoiceStr))
			{
				GameMgr.GetIns().GetSoundMgrIns().UnloadVoice(_emotionVoiceStr);
			}
			// The voice id comes from the skin's emotion data for the leader-select emotion, and
			// it plays once loading finishes.
			_emotionVoiceStr = GameMgr.GetIns().GetDataMgrIns().GetEmotionDataBySkinId(skinId)[ClassCharaPrm.EmotionType.LEADER_SELECT].voice_id;
			GameMgr.GetIns().GetSoundMgrIns().LoadVoice(_emotionVoiceStr, ()=> {
				List<string> list = Toolbox.ResourcesManager.CardListAssetPathList;
				GameMgr.GetIns().GetSoundMgrIns().PlayVoice(ClassCharaPrm.EmotionType.LEADER_SELECT, skinId, list);
			});

            // Compares by class id rather than index, so every other entry fades out and drops to
            // the default depth.
            for (int i = 0; i < classIds.Length; i++)
            {
                if (classIds[i] != inClassId)
                {
                    TweenAlpha.Begin(_viewData.ClassObjs[i].gameObject, 0.5f, 0);
                    _viewData.ClassObjs[i].gameObject.GetComponent<UIPanel>().depth = CLASS_DEFAULT_DEPTH;
                }
            }

            //クラスの選択肢表示        
            _viewData.ChoiceBaseObject.SetActive(true);
            // Alpha is reset to 0 first, so the panel fades in even if it was left visible.
            _viewData.ChoiceBaseObject.GetComponent<UIPanel>().alpha = 0;
            TweenAlpha.Begin(_viewData.ChoiceBaseObject, 0.5f, 1);
            // The description key uses the id padded to four digits, e.g. id 3 gives
            // "Class_Selection_0003".
            _viewData.ChoiceClassInfoLabel.text = Wizard.Data.SystemText.Get("Class_Selection_" + inClassId.ToString("0000"));

            //ハードウェアキーのBackボタンでクラス選択解除ができるようにする
            GameMgr.InputMgrIns().isBackKeyEnable = false;
            UIManager.GetInstance().SetBackButtonEvent(this.gameObject, UIManager.ViewScene.MyPage, new EventDelegate(() =>
            {
                ReverseToClassSelect();
            }));
        }


    }

    /// <summary>
    /// iTween completion callback for the move to centre; it allows input again and starts the
    /// selected entry's highlight effect and the decide-button wait effect.
    /// </summary>
    protected void OnCompleteClassCenterMove()
    {
        _bClassMove = false;
		GameMgr.GetIns().GetEffectMgrIns().StartBuff(EffectMgr.EffectType.CMN_ARENA_CLASS_1, _viewData.ClassObjs[_selectClassIndex].gameObject );
        _viewData.DecideButtonWaitEffectObject.SetActive(true);
	}

    /// <summary>
    /// A background tap cancels only after a pick has finished moving.
    /// </summary>
    public void OnClickScreen()
    {
        if (_bClassMove == false && _isClassChoice)
        {
            GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_CANCEL);
            ReverseToClassSelect();
        }

    }

    /// <summary>
    /// Slides the selected entry back to its saved position, fades the others in, stops the
    /// highlight and fades the choice panel; input stays blocked until EndReverse runs from the
    /// move's completion.
    /// </summary>
    void ReverseToClassSelect()
    {
        if (_bClassMove == false)
        {
            GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_WINDOW_MOVE);
            _isClassChoice = false;
            _bClassMove = true;
            for (int i = 0; i < classIds.Length; i++)
            {
                if (classIds[i] == _selectClassId)
                {
                    iTween.MoveTo(_viewData.ClassObjs[i].gameObject, iTween.Hash(
                            "position", _defPositionArray[i],
                            "time", 0.5f,
                            "islocal", true,
                            "easetype", iTween.EaseType.easeOutExpo,
                            "oncomplete", "EndReverse",
                            "oncompletetarget", gameObject));
                }
                if (classIds[i] != _selectClassId)
                {
                    TweenAlpha.Begin(_viewData.ClassObjs[i].gameObject, 0.5f, 1);
                }
				GameMgr.GetIns().GetEffectMgrIns().StopBuff(EffectMgr.EffectType.CMN_ARENA_CLASS_1, _viewData.ClassObjs[_selectClassIndex].gameObject);
			}
            _viewData.DecideButtonWaitEffectObject.SetActive(false);

            _viewData.ChoiceBaseObject.SetActive(true);
            _viewData.ChoiceBaseObject.GetComponent<UIPanel>().alpha = 0;
            TweenAlpha.Begin(_viewData.ChoiceBaseObject, 0.5f, 0);
        }
    }

    /// <summary>
    /// Completion handler of the reverse move: unblocks input, restores the back button and global
    /// back key, re-enables every entry and unloads the selection voice.
    /// </summary>
    protected void EndReverse()
    {
        _bClassMove = false;
        SetBackButton();
        GameMgr.InputMgrIns().isBackKeyEnable = true;
        //クラスを押下できるようにする
        for (int i = 0; i < _viewData.ClassObjs.Length; i++)
        {
            _viewData.ClassObjs[i].gameObject.GetComponent<UIButton>().isEnabled = true;
        }
		GameMgr.GetIns().GetSoundMgrIns().UnloadVoice(_emotionVoiceStr);
		_emotionVoiceStr = null;
    }

    /// <summary>
    /// Confirms the pick by showing a loading overlay, restoring back handling and starting the
    /// exit animation, which ends in Connect.
    /// </summary>
    public void OnClickDecide()
    {
        UIManager.GetInstance().createInSceneLoading(true, false, true);
        _viewData.DecideButtonWaitEffectObject.SetActive(false);
        //--　クラス遷移　開き始めと同時に　--//
        GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE_TRANS);

        SetBackButton();
        GameMgr.InputMgrIns().isBackKeyEnable = true;

        StartCoroutine(RunClassOut());
    }

    /// <summary>
    /// Fades the title and choice panel, slides the selected entry to x 0 over one second, then
    /// fades and scales it to zero while swapping the highlight for a burst effect, and after
    /// another half second calls Connect.
    /// </summary>
    IEnumerator RunClassOut()
    {
        TweenAlpha.Begin(_viewData.TitleObj.gameObject, 0.5f, 0);
        TweenAlpha.Begin(_viewData.ChoiceBaseObject, 0.5f, 0);

        iTween.MoveTo(_viewData.ClassObjs[_selectClassIndex].gameObject, iTween.Hash("x", 0, "time", 1, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));
        yield return new WaitForSeconds(1);

        TweenAlpha.Begin(_viewData.ClassObjs[_selectClassIndex].gameObject, 0.5f, 0);
        iTween.ScaleTo(_viewData.ClassObjs[_selectClassIndex].gameObject, iTween.Hash("x", 0, "y", 0, "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.easeInExpo));
        GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_WINDOW_MOVE);

		GameMgr.GetIns().GetEffectMgrIns().StopBuff( EffectMgr.EffectType.CMN_ARENA_CLASS_1, _viewData.ClassObjs[_selectClassIndex].gameObject );

        GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_ARENA_CLASS_2, _viewData.ClassObjs[_selectClassIndex].transform.position);

        yield return new WaitForSeconds(0.5f);

		Connect();
        
	}

    /// <summary>
    /// クラス選択サーバー通信
    /// </summary>
    public void Connect()
    {
        // With no class info or a selected id of 0, the tapped id is sent through ConnectTask,
        // together with this object and the reply handler's name; otherwise the stored id replaces
        // the tapped one and the flow finishes at once.
        var _classInfo = GetClassInfo();
        if (_classInfo == null || _classInfo.selectedClassId == 0)
        {
            ConnectTask(gameObject, "return_ArenaClassChara", _selectClassId);
        }
        else
        {
            _selectClassId = _classInfo.selectedClassId;
            return_ArenaClassChara();
        }
    }

    //-----------------------------------------------
    private void return_ArenaClassChara()
    {
        // Closes the loading overlay opened by OnClickDecide and hands the final id to
        // DecideAction.
        UIManager.GetInstance().closeInSceneLoading(true);

		DecideAction( _selectClassId );
	}
}
