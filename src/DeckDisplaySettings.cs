/*
 * Keeps the deck editor's card filter as two Settings objects: a static applied copy shared by
 * every instance, and a staged copy per instance that the buttons edit. Start creates both if
 * needed, labels the panel, wires the click handlers and paints the buttons. Each handler changes
 * only the staged copy and repaints its group through an update method. save pushes staged into
 * applied, reload pulls applied back into staged, load overwrites both, and the static reset
 * replaces only the applied copy. The read-only properties and GetSettingsCopy expose the applied
 * copy, falling back to 0, false or null before it exists.
 */
using System;
using UnityEngine;
using Wizard;

public class DeckDisplaySettings : MonoBehaviour
{
    /// <summary>
    /// Ten ones in binary, which is 1023: bits 0 through 9 are all set.
    /// </summary>
    private const string ALL_CLASS_MASK = "1111111111";
    // ----------------------------------------

    public class Settings
    {
        /// <summary>
        /// Cost is a bit mask where bit i stands for cost button i, so 1 selects button 0 only.
        /// Class is likewise a mask with bit i for class button i.
        /// </summary>
        public int _CurrentCost = 1;
        public int _CurrentClass = 1;
        public bool _Unit = true;
        public bool _Spell = true;
        public bool _Setting = true;

        public bool _Bronze = true;
        public bool _Silver = true;
        public bool _Gold = true;
        public bool _Legend = true;

        /// <summary>
        /// Sets only the bit for clan in the class mask. The rarity flags are not assigned here and
        /// keep their field initializers.
        /// </summary>
        public Settings(CardBasePrm.ClanType clan = CardBasePrm.ClanType.ALL)
        {
            _CurrentCost = 1;
            _CurrentClass = 1 << (int)clan;
            _Unit = true;
            _Spell = true;
            _Setting = true;
        }

        /// <summary>
        /// Copies all nine values field by field into this existing object, so other references to
        /// it see the change. reload, save and saveTo rely on that.
        /// </summary>
        public void copy(Settings original)
        {
            this._CurrentCost = original._CurrentCost;
            this._CurrentClass = original._CurrentClass;
            this._Unit = original._Unit;
            this._Spell = original._Spell;
            this._Setting = original._Setting;

            this._Bronze = original._Bronze;
            this._Silver = original._Silver;
            this._Gold = original._Gold;
            this._Legend = original._Legend;

        }

        /// <summary>
        /// Builds a default instance and then overwrites every field, so the constructor's clan
        /// argument has no effect on the result.
        /// </summary>
        public Settings copy()
        {
            Settings newSettings = new Settings();
            newSettings.copy(this);
            return newSettings;
        }

        /// <summary>
        /// True when bit 0 is set together with at least one other bit, which means an odd mask
        /// above 1. Both 1023 and the masks from SetNormalAndClan pass, but a lone bit 0 (value 1)
        /// or any other single bit does not.
        /// </summary>
        public bool isAllClass()
        {
            return (_CurrentClass > 1) && (_CurrentClass % 2 == 1);
        }

        // オールクラスのマスクをセットします
        public void SetAllClass()
        {
            _CurrentClass = Convert.ToInt32(ALL_CLASS_MASK, 2);
        }

        // ノーマルと、指定されたクラスのマスクをセットします
        public void SetNormalAndClan(CardBasePrm.ClanType clan)
        {
            // Builds a binary string with a 1 at bit 0 and a 1 at bit clan. For example, clan 3
            // gives "1001" = 9, which is bits 0 and 3. For clan 0 or 1 the loop does not run, and
            // the result is "11" = 3.
            string maskString = "1";
            
            for (int i = 1; i < (int)clan; i++)
            {
                maskString += "0";
            }
            maskString += "1";

            _CurrentClass = Convert.ToInt32(maskString, 2);
        }
    }

    // ----------------------------------------

    public UIButton[] CostButtons;
    public UIButton[] ClassButtons;
    public UIButton[] TypeButtons;
    public UIButton[] RarityButtons;
    public UILabel[] Labels;
    [NonSerialized]
    public int CharacterId;

    // ----------------------------------------

    public bool ShowAllClass { get; set; }


    /// <summary>
    /// Applied settings, static so they outlive this component and are shared by all instances.
    /// This is null until Start, load or reset creates it.
    /// </summary>
    static Settings settings = null;
    /// <summary>
    /// Staged settings edited by the buttons. They reach settings only through save.
    /// </summary>
    Settings tmpSettings = null;

    // ----------------------------------------

    // ゲッター
    public int CurrentCost
    {
        // Returns 0 before the applied settings exist, a mask with no cost bit set.
        get
        {

            if (settings != null)
                return settings._CurrentCost;
            else
                return 0;
        }
    }

    public int CurrentClass
    {
        get
        {
            if (settings != null)
                return settings._CurrentClass;
            else
                return 0;
        }
    }

    // クラスをセットします
    public static void SetClass(CardBasePrm.ClanType clan)
    {
        // Writes the applied settings directly and bypasses the staged copy, so the buttons do not
        // show the change until reload. Does nothing while settings is null.
        if (settings != null)
            settings._CurrentClass = (1 << (int)clan);
    }

    public static void SetAllClass()
    {
        if (settings != null)
            settings.SetAllClass();
    }

    public static void SetNormalAndClan(CardBasePrm.ClanType clan)
    {
        if (settings != null)
            settings.SetNormalAndClan(clan);
    }

    /// <summary>
    /// Before the applied settings exist, the type and rarity getters report false rather than the
    /// true defaults.
    /// </summary>
    public bool Unit
    {
        get
        {
            if (settings != null)
                return settings._Unit;
            else
                return false;
        }
    }

    public bool Spell
    {
        get
        {
            if (settings != null)
                return settings._Spell;
            else
                return false;
        }
    }

    public bool Setting
    {
        get
        {
            if (settings != null)
                return settings._Setting;
            else
                return false;

        }
    }

    public bool Bronze
    {
        get
        {
            if (settings != null)
                return settings._Bronze;
            else
                return false;
        }
    }

    public bool Silver
    {
        get
        {
            if (settings != null)
                return settings._Silver;
            else
                return false;
        }
    }

    public bool Gold
    {
        get
        {
            if (settings != null)
                return settings._Gold;
            else
                return false;
        }
    }

    public bool Legend
    {
        get
        {
            if (settings != null)
                return settings._Legend;
            else
                return false;
        }
    }

    /// <summary>
    /// Returns an independent copy, so callers can change it without touching the applied settings.
    /// Returns null if none exist yet.
    /// </summary>
    public Settings GetSettingsCopy()
    {
        if (settings != null)
        {
            return settings.copy();
        }
        else
        {
            return null;
        }
    }

    // ----------------------------------------

    void updateCost()
    {

        // Button i is drawn on when bit i of the staged cost mask is set. After a click, only the
        // clicked button shows on.
        for (int i = 0; i < CostButtons.Length; i++)
        {
            UIButton button = CostButtons[i];
            
            if ((tmpSettings._CurrentCost & (1 << i)) != 0)
            {
                button.normalSprite = "btn_sort_cost_on";
            }
            else
            {
                button.normalSprite = "btn_sort_cost_off";
            }
        }
    }

    void updateClass()
    {
        bool isAllClass = tmpSettings.isAllClass();

        UIButton closeButton = ClassButtons[0];
        // The first button shows pressed only when the mask is exactly 1, since any odd mask above
        // 1 counts as all classes.
        if (((tmpSettings._CurrentClass & 1) != 0) && (isAllClass == false))
        {
            // The pressed and disabled sprites act as the on and off looks by being copied into
            // the normal sprite.
            closeButton.normalSprite = closeButton.pressedSprite;
        }
        else
        {
            closeButton.normalSprite = closeButton.disabledSprite;
        }

        // The last button is the all button and shows pressed whenever isAllClass holds.
        UIButton allButton = ClassButtons[ClassButtons.Length - 1];
        if (isAllClass)
        {
            allButton.normalSprite = allButton.pressedSprite;
        }
        else
        {
            allButton.normalSprite = allButton.disabledSprite;
        }


        // Middle buttons 1 to Length-2 each get an icon texture named by their two-digit index
        // plus _on or _off. For example, button 3 with bit 3 set loads "03_on".
        for (int i = 1; i < ClassButtons.Length - 1; i++)
        {
            var button = ClassButtons[i];
            var buttonTexture = button.GetComponent<UITexture>();
            var clanName = (i == 0) ? ("all") : (i.ToString("00"));

            // 利用可能かどうか
            bool isUsable = Data.Master.ClassCharacterList.Find(ClassData => int.Parse(ClassData.class_chara_id) == i).is_usable;
            bool availabilityFlag = GameMgr.GetIns().GetDataMgrIns().GetClassCharaPrm()[i].GetIsAvailable();
            // Icons are swapped only for classes whose master entry (matched by class_chara_id
            // equal to i) is usable and whose class parameters report available. Other buttons
            // keep whatever texture they already had.
            if (isUsable && availabilityFlag)
            {
                Texture tex;
                // ON
                if (((tmpSettings._CurrentClass & (1 << i)) != 0) && (isAllClass == false))
                {
                    string path = clanName + "_on";
                    tex = Cute.Toolbox.ResourcesManager.LoadObject<Texture>(
                        Cute.Toolbox.ResourcesManager.GetAssetTypePath(
                            path,
                            Cute.ResourcesManager.AssetLoadPathType.SortCharacterIcon
                        )
                    );
                }
                // OFF
                else
                {
                    string path = clanName + "_off";
                    tex = Cute.Toolbox.ResourcesManager.LoadObject<Texture>(
                        Cute.Toolbox.ResourcesManager.GetAssetTypePath(
                            path,
                            Cute.ResourcesManager.AssetLoadPathType.SortCharacterIcon
                        )
                    );
                }
                buttonTexture.mainTexture = tex;
            }
        }
    }

    void updateType()
    {
        string on = "btn_check_on";
        string off = "btn_check_off";

        TypeButtons[2].normalSprite = tmpSettings._Unit ? on : off;
        TypeButtons[3].normalSprite = tmpSettings._Spell ? on : off;
        TypeButtons[4].normalSprite = tmpSettings._Setting ? on : off;
    }

    void updateRarity()
    {
        string on = "btn_check_on";
        string off = "btn_check_off";

        RarityButtons[0].normalSprite = tmpSettings._Bronze ? on : off;
        RarityButtons[1].normalSprite = tmpSettings._Silver ? on : off;
        RarityButtons[2].normalSprite = tmpSettings._Gold ? on : off;
        RarityButtons[3].normalSprite = tmpSettings._Legend ? on : off;
    }

    // クラスを初期化します
    void InitClass()
    {
        // ボタンにイベント追加
        for (int i = 0; i <= Data.Master.ClassCharacterList.Count; i++)
        {
            // The loop runs from 0 to Count inclusive, one step past the list, because button 0
            // has no list entry: button i pairs with ClassCharacterList[i-1].
            if (ClassButtons.Length > i)
            {
                UIButton button = ClassButtons[i];
                // Each iteration gets its own copy, so each closure keeps its own index instead of
                // sharing the loop variable.
                int bit = i;
                // A button stays live if it is the player's class (CharacterId) or the first
                // button. It also stays live, when ShowAllClass is on, if its class is usable. The
                // 0 < i check comes first, so index -1 is never read.
                if (i == CharacterId || i == 0 || (ShowAllClass && 0 < i && Data.Master.ClassCharacterList[i - 1].is_usable))
                {
                    button.onClick.Clear();
                    button.onClick.Add(new EventDelegate(() =>
                    {
                        // A click selects exactly one class and replaces any all-class mask.
                        tmpSettings._CurrentClass = (1 << bit);
                        updateClass();
                        GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_TOGGLE_ON);
                    }));
                }
                else
                {
                    button.gameObject.SetActive(false);
                }
            }
        }
        // Hides buttons past the list's range. With 9 buttons and 7 list entries, this loop starts
        // at 8 and hides only the all button, which is re-enabled below: indices 0 to 7 were handled above.
        for (int i = Data.Master.ClassCharacterList.Count + 1; i < ClassButtons.Length; i++)
        {
            ClassButtons[i].gameObject.SetActive(false);
        }

        // 最後のオール
        UIButton allButton = ClassButtons[ClassButtons.Length - 1];

        // Re-enabled every time, since the loops above may have hidden it when it falls in their
        // range.
        allButton.gameObject.SetActive(true);

        allButton.onClick.Clear();
        allButton.onClick.Add(new EventDelegate(() =>
        {
            // Without ShowAllClass, "all" means bit 0 plus the player's own class, which
            // isAllClass still treats as all.
            if (ShowAllClass)
            {
                tmpSettings.SetAllClass();
            }
            else
            {
                tmpSettings.SetNormalAndClan((CardBasePrm.ClanType)CharacterId);
            }
            updateClass();
            GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_TOGGLE_ON);
        }));

        updateClass();
    }

    public void Start()
    {
        // The applied settings survive between instances, so they are created only when missing.
        // The staged settings start at defaults here and are not copied from settings.
        if (settings == null)
        {
            settings = new Settings();
        }

        if (tmpSettings == null)
        {
            tmpSettings = new Settings();
        }

        // ラベル
        string[] unchangeableKeys = { "Card_0022", "Card_0023", "Common_0204", "Card_0025", "Card_0026", "Card_0027","Card_0101", "Card_0040", "Card_0106", "Card_Rarity_0001", "Card_Rarity_0002", "Card_Rarity_0003", "Card_Rarity_0004" };
        var systemText = Data.SystemText;
        // Fills only as many labels as both arrays allow. Any extra labels keep their text.
        for (int i = 0; i < Mathf.Min(Labels.Length, unchangeableKeys.Length); i++)
        {
            Labels[i].text = systemText.Get(unchangeableKeys[i]);
        }

        // コスト
        for (int i = 0; i <= 8; i++)
        {
            // Cost buttons 0 to 8 are wired, so CostButtons needs at least 9 entries.
            UIButton button = CostButtons[i];
            int bit = i;
            button.onClick.Clear();
            button.onClick.Add(new EventDelegate(() =>
            {
                // A click replaces the mask with its single bit. For example, button 3 stores 8.
                tmpSettings._CurrentCost = (1 << bit);
                updateCost();
                GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_TOGGLE_ON);
            }));
        }
        updateCost();

        InitClass();

        // 種類
        for (int i = 0; i < 5; i++)
        {
            var button = TypeButtons[i];
            var j = i;
            // Only indices 2, 3 and 4 toggle a flag. The other type buttons only repaint and play
            // no sound.
            button.onClick.Add(new EventDelegate(() =>
            {
                bool? output = null;
                // Each flag flips unless it is the last one on. With Unit on and Spell and Setting
                // off, !(true && false) keeps Unit true, so at least one type always stays
                // selected. The sound follows the resulting value, so clicking the last one plays
                // the on sound.
                if (j == 2) output = tmpSettings._Unit = !(tmpSettings._Unit && (tmpSettings._Spell || tmpSettings._Setting));
                if (j == 3) output = tmpSettings._Spell = !(tmpSettings._Spell && (tmpSettings._Unit || tmpSettings._Setting));
                if (j == 4) output = tmpSettings._Setting = !(tmpSettings._Setting && (tmpSettings._Unit || tmpSettings._Spell));
                if (output != null)
                {
                    GameMgr.GetIns().GetSoundMgrIns().PlaySe(output.Value ? Se.TYPE.SYS_TOGGLE_ON : Se.TYPE.SYS_TOGGLE_OFF);
                }
                updateType();
            }));
        }

        for (int i = 0; i < 4; i++)
        {
            var button = RarityButtons[i];
            var j = i;
            button.onClick.Add(new EventDelegate(() =>
            {
                bool? output = null;
                // Same rule as the type buttons: the last selected rarity cannot be switched off.
                if (j == 0) output = tmpSettings._Bronze = !(tmpSettings._Bronze && (tmpSettings._Silver || tmpSettings._Gold || tmpSettings._Legend));
                if (j == 1) output = tmpSettings._Silver = !(tmpSettings._Silver && (tmpSettings._Bronze || tmpSettings._Gold || tmpSettings._Legend));
                if (j == 2) output = tmpSettings._Gold = !(tmpSettings._Gold && (tmpSettings._Bronze || tmpSettings._Silver || tmpSettings._Legend));
                if (j == 3) output = tmpSettings._Legend = !(tmpSettings._Legend && (tmpSettings._Bronze || tmpSettings._Silver || tmpSettings._Gold));
                if (output != null)
                {
                    GameMgr.GetIns().GetSoundMgrIns().PlaySe(output.Value ? Se.TYPE.SYS_TOGGLE_ON : Se.TYPE.SYS_TOGGLE_OFF);
                }
                updateRarity();
            }));
        }
        updateType();
        updateRarity();
    }
    
    /// 適用していた設定に戻します。
    public void reload()
    {
        // Restores the staged copy from the applied one and discards unsaved changes. The buttons
        // are not repainted here.
        if (settings != null)
        {
            if (tmpSettings == null)
            {
                tmpSettings = new Settings();
            }
            tmpSettings.copy(settings);
        }
    }

    // 渡された設定値を現在の設定値に書き換えます。
    public void load(Settings s)
    {
        // Fresh objects are made for both copies, so the caller's s is never held by this class.
        // Anyone holding the old applied object stops seeing later updates.
        settings = new Settings();
        settings.copy(s);

        tmpSettings = new Settings();
        tmpSettings.copy(s);
    }

    // 変更した表示設定を保存します。
    public void save()
    {
        // Copies into the existing applied object, so references taken earlier see the saved
        // values. settings must already exist.
        settings.copy(tmpSettings);
    }

    public static void saveTo(ref Settings outSettings)
    {
        // Copies the applied values into the caller's object. Both outSettings and settings must
        // be non-null.
        outSettings.copy(settings);
    }

    // シーン切り替え時にリセットする
    public static void reset()
    {
        // Replaces only the applied copy with defaults. An instance's staged copy keeps its values
        // until reload or load.
        settings = new Settings();
    }

    /// <summary>
    /// Fills the button arrays from fixed child paths: 9 cost, 9 class, 5 type and 4 rarity
    /// buttons. The rarity buttons are looked up under the Type node.
    /// </summary>
    public void __set()
    {
        CostButtons = new UIButton[9];
        for (int i = 0; i <= 8; i++)
        {
            GameObject obj = transform.Find("Cost/CostButton" + i).gameObject;
            CostButtons[i] = obj.GetComponent<UIButton>();
        }

        ClassButtons = new UIButton[9];
        for (int i = 0; i <= 8; i++)
        {
            GameObject obj = transform.Find("Class/ClassButton" + i).gameObject;
            ClassButtons[i] = obj.GetComponent<UIButton>();
        }

        TypeButtons = new UIButton[5];
        for (int i = 0; i < 5; i++)
        {
            GameObject obj = transform.Find("Type/TypeButton" + i).gameObject;
            TypeButtons[i] = obj.GetComponent<UIButton>();
        }
        RarityButtons = new UIButton[4];
        for (int i = 0; i < 4; i++)
        {
            GameObject obj = transform.Find("Type/RarityButton" + i).gameObject;
            RarityButtons[i] = obj.GetComponent<UIButton>();
        }
    }
}
