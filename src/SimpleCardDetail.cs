/*
 * A card detail popup that shows a card's stats and artwork and lets the player create or liquefy
 * it with red ether. ChangeDetail fills the labels from CardMaster, refreshes the buttons and the
 * ether count, then Load fetches the card image asynchronously and ShowDetail plays the open
 * tweens. The create and liquefy buttons open a confirmation dialog whose OK starts CardMake.
 * CardMake's buy and sell callbacks refresh the buttons and raise the matching event. Load allows
 * one load in flight and uses _loadingId to spot a completion for a card that is no longer shown.
 */
using Cute;
using System;
using UnityEngine;
using Wizard;
using Wizard.Battle.View;

public class SimpleCardDetail : MonoBehaviour
{
    /// <summary>
    /// Start subscribes UpdateRedether to OnClickCreateButton and OnClickLiquefyButton, so the
    /// CardMake callbacks that raise them directly have at least that handler.
    /// </summary>
    public event Action OnClickCloseButton;
    public event Action OnClickCreateButton;
    public event Action OnClickLiquefyButton;
    public bool IsVisible { get; set; }
    public int CardID { get; private set; }

    private const string EVO_EFFECT_PATH = "cmn_deckedit_evo_1";

    [SerializeField]
    private UITexture _cardTexture;

    [SerializeField]
    private GameObject _secondInfoPanel;
    // Name
    [SerializeField]
    private UILabel _nameLabel;
    // Type
    [SerializeField]
    private UILabel _typeLabel;
    // Skill
    [SerializeField]
    private UILabel _skillLabel;
    // Spell
    [SerializeField]
    private UILabel _spellLabel;
    // Mana
    [SerializeField]
    private UILabel _costLabel;
    [SerializeField]
    private GameObject _attackIcon;
    [SerializeField]
    private GameObject _healthIcon;
    // Attack
    [SerializeField]
    private UILabel _attackLabel;
    // HP
    [SerializeField]
    private UILabel _healthLabel;
    // Skill
    [SerializeField]
    private UILabel _evolSkillLabel;
    // エボ後Attack
    [SerializeField]
    private UILabel _evolAttackLabel;
    // エボ後HP
    [SerializeField]
    private UILabel _evolHealthLabel;
    // 所持レッドエーテル
    [SerializeField]
    private UILabel _redetherNumLabel;
    // クリエイト必要レッドエーテル
    [SerializeField]
    private UILabel _useRedetherLabel;
    // リキッドで入るレッドエーテル
    [SerializeField]
    private UILabel _getRedetherLabel;
    [SerializeField]
    private UILabel _cantCreatePrizeLabel;
    [SerializeField]
    private UILabel _cantCreatePremiumLabel;

    [SerializeField]
    private UISprite _bg;

    [SerializeField]
    private GameObject _createLiquefyPanel;
    [SerializeField]
    private UIButton _createButton;
    [SerializeField]
    private GameObject _createButtonParent;
    [SerializeField]
    private UIButton _liquefyButton;
    [SerializeField]
    private GameObject _liquefyButtonParent;

    [SerializeField]
    private BoxCollider _closeCollider;

    [SerializeField]
    private BoxCollider _skillCollider;
    [SerializeField]
    private BoxCollider _skillColliderEvol;

    [SerializeField]
    private PurchaseConfirm _purchaseConfirmPrefab;

    [SerializeField]
    private UITweener[] _openTween;

    /// <summary>
    /// True while an image load is running; further loads wait for it.
    /// </summary>
    private bool _isLoading;
    /// <summary>
    /// The card whose image was most recently requested, compared with CardID when a load
    /// completes.
    /// </summary>
    private int _loadingId;

    private CardMake _cardMaker;

    public void Start()
    {
        // CardMake is added to this object at runtime rather than assigned in the inspector.
        _cardMaker = this.gameObject.AddComponent<CardMake>();
        _cardMaker.OnCardBuy = () =>
        {
            this.UpdateCreateButtons();
            this.OnClickCreateButton();
        };
        _cardMaker.OnCardSell = () =>
        {
            this.UpdateCreateButtons();
            this.OnClickLiquefyButton();
        };

        UIEventListener.Get(_closeCollider.gameObject).onClick = (obj) =>
        {
            EventExtension.Call(OnClickCloseButton);
        };

        UIEventListener.Get(_createButton.gameObject).onClick = (obj) =>
        {
            this.OpenCraftDialog(() =>
            {
                _cardMaker.StartCardCraft(CardMaster.GetInstance().GetCardParameterFromId(CardID));
            }, true);
        };

        UIEventListener.Get(_liquefyButton.gameObject).onClick = (obj) =>
        {
            this.OpenCraftDialog(() =>
            {
                _cardMaker.StartCardDestruct(CardID);
            }, false);
        };

        UIEventListener.Get(_skillCollider.gameObject).onClick = (obj) =>
        {
            this.OpenSkillInfo(false);
        };

        UIEventListener.Get(_skillColliderEvol.gameObject).onClick = (obj) =>
        {
            this.OpenSkillInfo(true);
        };

        OnClickCreateButton += UpdateRedether;
        OnClickLiquefyButton += UpdateRedether;
    }
    public void ChangeDetail(int id, GameObject cardObject)
    {
        // Asking again for the card already on show changes nothing.
        if(IsVisible && this.CardID == id)
        {
            return;
        }

        this.Destroy();

        var cardMaster = CardMaster.GetInstance();

        // CardID is set before the lookup, so an unknown id still changes CardID while the method
        // returns and leaves the old labels and image in place.
        var card = cardMaster.GetCardParameterFromId(CardID = id);
        if(card == null)
        {
            return;
        }

        var isNormal = card.CharType == CardBasePrm.CharaType.NORMAL;
        var isCreatable = !card.IsFoil && card.UseRedEther != 0;
        var isLiquefyable = card.GetRedEther != 0;

        _secondInfoPanel.SetActive(isNormal);
        _attackLabel.gameObject.SetActive(isNormal);
        _healthLabel.gameObject.SetActive(isNormal);
        _attackIcon.gameObject.SetActive(isNormal);
        _healthIcon.gameObject.SetActive(isNormal);

        _nameLabel.text = card.CardName;
        _costLabel.text = "" + card.Cost;
        _attackLabel.text = "" + card.Atk;
        _healthLabel.text = "" + card.Life;
        _evolAttackLabel.text = "" + card.EvoAtk;
        _evolHealthLabel.text = "" + card.EvoLife;
        _useRedetherLabel.text = "" + card.UseRedEther;
        _getRedetherLabel.text = "" + card.GetRedEther;

        // Normal cards show both the skill and the evolved skill; other cards put their skill text
        // in the spell label. Each text is wrapped to fit its label.
        if(isNormal)
        {
            _skillLabel.text = Global.GetConvertWrapText(_skillLabel, BattleCardBase.ConvertSkillDiscText(card.SkillDisc));

            _evolSkillLabel.text = Global.GetConvertWrapText(_evolSkillLabel, BattleCardBase.ConvertSkillDiscText(card.EvoSkillDisc));
        }
        else
        {
            _spellLabel.text = Global.GetConvertWrapText(_spellLabel, BattleCardBase.ConvertSkillDiscText(card.SkillDisc));
        }

        _typeLabel.text = GameMgr.GetIns().GetDataMgrIns().GetClanNameByKey((int)card.Clan);
        // A card with a tribe gets it appended, giving "Clan/Tribe".
        if(card.Tribe != 0)
        {
            _typeLabel.text += "/" + card.TribeName;
        }

        this.UpdateCreateButtons();
        this.UpdateRedether();

        // During a load, Load is not called. When that load completes, it sees that CardID has
        // changed and starts a new load for the current card.
        if(_isLoading)
        {
            return;
        }

        Load(cardObject);
    }

    public void UpdateRedether()
    {
        _redetherNumLabel.text = "" + PlayerStaticData.UserRedEtherCount;
    }

    private void Load(GameObject cardObject)
    {
        // The previously requested card's asset is released before the new one is loaded.
        int prevLoadingId = _loadingId;
        _loadingId = this.CardID;
        // 既にロード中なら処理を抜ける
        if(_isLoading)
        {
            return;
        }
        _isLoading = true;

        var resMgr = Toolbox.ResourcesManager;

        Func<int, bool, string> getPath = (id, isFetch) =>
        {
            var card = CardMaster.GetInstance().GetCardParameterFromId(id);
            // The 0 is appended as text, so BaseCardId 123 gives "log_1230".
            var path = "log_" + card.BaseCardId + 0;

            var type = (card.CharType == CardBasePrm.CharaType.NORMAL ?
                ResourcesManager.AssetLoadPathType.CHARACTER :
                ResourcesManager.AssetLoadPathType.SPELL);

            return resMgr.GetAssetTypePath(path, type, isFetch);
        };

        // Removal happens only when the previous id resolves to a card.
        if (CardMaster.GetInstance().GetCardParameterFromId(prevLoadingId) != null)
        {
            resMgr.RemoveAsset(getPath(prevLoadingId, false));
        }
        StartCoroutine(resMgr.LoadAssetAsync(getPath(_loadingId, false), () =>
        {
            // Cleared first so that the reload just below can start.
            _isLoading = false;

            // The card changed while loading, so the image for the current CardID is loaded
            // instead of showing a stale one.
            if (_loadingId != this.CardID)
            {
                Load(cardObject);
                return;
            }

            var tex = resMgr.LoadObject(getPath(_loadingId, true)) as Texture;
            _cardTexture.mainTexture = tex;

            ShowDetail(cardObject);
        }));
    }

    public void ShowDetail(GameObject card)
    {
        this.IsVisible = true;

        // With the collider active, a tap on it raises OnClickCloseButton.
        _closeCollider.gameObject.SetActive(true);



        for (int i = 0; i < _openTween.Length; i++)
        {
            _openTween[i].PlayForward();
        }
    }
    public void HideDetail()
    {
        this.IsVisible = false;

        _closeCollider.gameObject.SetActive(false);

        // Tweens are reversed only while this object is active in the hierarchy; otherwise only
        // the state and the collider change.
        if (gameObject.activeInHierarchy)
        {
            for (int i = 0; i < _openTween.Length; i++)
            {
                _openTween[i].PlayReverse();
            }
        }
    }
    /// <summary>
    /// For a purchase it shows create texts and the UseRedEther cost; otherwise it shows liquefy
    /// texts, the GetRedEther gain and the foil flag. onOk runs only on the first button.
    /// </summary>
    private void OpenCraftDialog(Action onOk, bool buy)
    {
        DialogBase dialog = UIManager.GetInstance().CreateDialogClose(false);

        PurchaseConfirm obj = UnityEngine.Object.Instantiate(_purchaseConfirmPrefab);
        dialog.SetObj(obj.gameObject);

        int current = PlayerStaticData.UserRedEtherCount;
        var text = Data.SystemText;
        var card = CardMaster.GetInstance().GetCardParameterFromId(CardID);

        if (buy)
        {
            dialog.SetTitleLabel(text.Get("Card_0081"));

            dialog.SetButtonLayout(DialogBase.ButtonLayout.BlueBtn_CancelBtn);
            dialog.SetButtonText (text.Get("Dia_CardList_003_Button"));

            int expect = card.UseRedEther;
            obj.SetCardBuy(text.Get("Common_0205"), current, expect, card.CardName);
        }
        else
        {
            dialog.SetTitleLabel(text.Get("Card_0080"));

            dialog.SetButtonLayout(DialogBase.ButtonLayout.RedBtn_CancelBtn);
            dialog.SetButtonText (text.Get("Dia_CardList_002_Button"));

            int expect = card.GetRedEther;
            obj.SetCardSell(text.Get("Common_0205"), current, expect, card.CardName, card.IsFoil);
        }

        dialog.onPushButton1 = onOk;
    }

    public void ActiveCreateButton(bool isActive)
    {
        _createLiquefyPanel.SetActive(isActive);
    }

    private void OpenSkillInfo(bool isEvol)
    {
        var card = CardMaster.GetInstance().GetCardParameterFromId(CardID);
        if(card == null)
        {
            return;
        }
        var disc = isEvol ? card.EvoSkillDisc : card.SkillDisc;
        // Cards with no description for the chosen side open nothing.
        if(disc.Length <= 0)
        {
            return;
        }

        // The keyword panel and its sound appear only for cards with keywords.
        if(BattlePlayerView.HasKeyword(card))
        {
            BattlePlayerView.CreateKeyPanel(CardMaster.GetInstance().GetCardParameterFromId(CardID));
            GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_COMMON_BUTTON);
        }
    }

    /// <summary>
    /// A card is creatable when it is not foil and its cost is nonzero, and liquefiable when its
    /// gain is nonzero. The prize label shows when neither applies. The premium label shows when
    /// the card can only be liquefied, such as a foil card with a gain of 50.
    /// </summary>
    private void UpdateCreateButtons()
    {
        var card = CardMaster.GetInstance().GetCardParameterFromId(CardID);
        if (card == null)
        {
            return;
        }

        bool isCreatable = (!card.IsFoil) && 0 != card.UseRedEther;
        bool isLiquefyable = (0 != card.GetRedEther);

        _createButtonParent.gameObject.SetActive(isCreatable);
        _liquefyButtonParent.gameObject.SetActive(isLiquefyable);
        _cantCreatePrizeLabel.gameObject.SetActive(!isCreatable && !isLiquefyable);
        _cantCreatePremiumLabel.gameObject.SetActive(!isCreatable && isLiquefyable);

        // 所持数チェック
        int cardcount = 0;
        // TryGetValue leaves cardcount at 0 for cards the player does not own.
        GameMgr.GetIns().GetDataMgrIns().GetUserOwnCardData().TryGetValue(CardID, out cardcount);

        // Create is greyed at 3 or more copies or when ether falls short. Owning 2 copies with 30
        // ether and a cost of 50 greys it. Liquefy is greyed when no copy is owned.
        UIManager.SetObjectToGrey(_createButton.gameObject,  cardcount >= 3 || PlayerStaticData.UserRedEtherCount < card.UseRedEther);
        UIManager.SetObjectToGrey(_liquefyButton.gameObject,  cardcount  <= 0);
    }

    public void Destroy()
    {
    }

    void OnDestroy()
    {
    }
}
