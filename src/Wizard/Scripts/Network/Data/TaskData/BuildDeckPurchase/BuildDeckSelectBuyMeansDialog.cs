/*
 * Shows a purchase dialog for a prebuilt deck. Init loads the deck thumbnail and fills the
 * description from the sale info. It then picks one of four layouts: free (no buy buttons,
 * underline hidden), both currencies (rupy button left, crystal button right), crystal only, or
 * rupy only (one centred button). Each shown button is filled by its _Set…BuyObjects helper, which
 * writes the held and cost numbers, styles the button and replaces its click handler with one that
 * plays a sound, runs the caller's callback and closes the DialogBase passed to Init. Start only
 * sets the fixed caption labels, which Init never touches, so the two may run in either order.
 */
using Cute;
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using Wizard.Scripts.Network.Data.TaskData.BuildDeckPurchase;

namespace Wizard.Scripts.Network.Data.TaskData.BuildDeckPurchase
{
    public class BuildDeckSelectBuyMeansDialog : MonoBehaviour
    {
        [SerializeField]
        private UITexture _uiDeckTexture;

        [SerializeField]
        private UILabel _labelDescription;

        [SerializeField]
        private UIButton m_buttonRupy;

        [SerializeField]
        private UIButton m_buttonCrystal;

        [SerializeField]
        private GameObject _objectUnderLine;

        [SerializeField]
        private UILabel m_labelRupyHaveNum;

        [SerializeField]
        private UILabel m_labelCrystalHaveNum;

        [SerializeField]
        private UILabel m_labelRupyCostNum;

        [SerializeField]
        private UILabel m_labelCrystalCostNum;

        [SerializeField]
        private UILabel m_labelRupyHaveName;

        [SerializeField]
        private UILabel m_labelCrystalHaveName;

        [SerializeField]
        private UILabel m_labelRupyCostName;

        [SerializeField]
        private UILabel m_labelCrystalCostName;

        [SerializeField]
        private UILabel m_labelRupyBtnBuy;

        [SerializeField]
        private UILabel m_labelCrystalBtnBuy;

        /// <summary>
        /// Dialog handed in by Init; the buy click handlers close it, so Init must have run before
        /// any buy button can be clicked.
        /// </summary>
        private DialogBase m_dialog;

        /// <summary>
        /// Local positions for the buy buttons: centred when only one currency is offered, or 140
        /// units left and right of centre for the two-button layout, all on the same row at y -230.
        /// </summary>
        private static readonly Vector3 BUY_OBJECTS_CENTER_POS = new Vector3(0f, -230f, 0f);

        private static readonly Vector3 BUY_OBJECTS_LEFT_POS = new Vector3(-140f, -230f, 0f);

        private static readonly Vector3 BUY_OBJECTS_RIGHT_POS = new Vector3(140f, -230f, 0f);

        /// <summary>
        /// Thumbnail position, reapplied on every Init.
        /// </summary>
        private static readonly Vector3 IMAGE_POS = new Vector3(0f, 18f, 0f);

        public BuildDeckSelectBuyMeansDialog()
        {
        }

        private void Start()
        {
            SystemText systemText = Wizard.Data.SystemText;
            this.m_labelCrystalHaveName.text = systemText.Get("Shop_0064");
            this.m_labelRupyHaveName.text = systemText.Get("Shop_0065");
            this.m_labelCrystalCostName.text = systemText.Get("Shop_0061");
            this.m_labelRupyCostName.text = systemText.Get("Shop_0062");
            this.m_labelCrystalBtnBuy.text = systemText.Get("Shop_0098");
            this.m_labelRupyBtnBuy.text = systemText.Get("Shop_0097");
        }

        public void Init(ShopCommonSaleInfo info, DialogBase dialog, Action onPushBuyCrystalBtnCallBack, Action onPushBuyRupyBtnCallBack)
        {
            Cute.ResourcesManager resourcesManager = Toolbox.ResourcesManager;
            this._uiDeckTexture.transform.localPosition = BuildDeckSelectBuyMeansDialog.IMAGE_POS;
            // The thumbnail path is built from info.path with the build-deck thumbnail load type.
            this._uiDeckTexture.mainTexture = Toolbox.ResourcesManager.LoadObject<Texture>(Toolbox.ResourcesManager.GetAssetTypePath(info.path, Cute.ResourcesManager.AssetLoadPathType.ShopBuildDeckThumbnail, true), true, false);
            this.m_dialog = dialog;
            // Line breaks are stripped from the sale name so it fills the formatted text's
            // placeholder on a single line.
            this._labelDescription.text = Wizard.Data.SystemText.Get("Shop_0047", new String[] { info.name.Replace("\n", String.Empty) });
            // Free deck: both buy buttons and the underline are hidden and an extra text line is
            // appended; returning here leaves both callbacks unused.
            if (info.isFree)
            {
                this.m_buttonCrystal.gameObject.SetActive(false);
                this.m_buttonRupy.gameObject.SetActive(false);
                UILabel labelDescription = this._labelDescription;
                labelDescription.text = String.Concat(labelDescription.text, "\n", Wizard.Data.SystemText.Get("Shop_0103"));
                this._objectUnderLine.SetActive(false);
                return;
            }
            // Both prices present: rupy goes left, crystal goes right, and another text line is
            // appended to the description.
            if (info.costCrystal.HasValue && info.costRupy.HasValue)
            {
                this.m_buttonCrystal.gameObject.SetActive(true);
                this.m_buttonCrystal.gameObject.transform.localPosition = BuildDeckSelectBuyMeansDialog.BUY_OBJECTS_RIGHT_POS;
                this._SetCrystalBuyObjects(info.costCrystal.Value, onPushBuyCrystalBtnCallBack);
                this.m_buttonRupy.gameObject.SetActive(true);
                this.m_buttonRupy.gameObject.transform.localPosition = BuildDeckSelectBuyMeansDialog.BUY_OBJECTS_LEFT_POS;
                this._SetRupyBuyObjects(info.costRupy.Value, onPushBuyRupyBtnCallBack);
                UILabel labelDescription1 = this._labelDescription;
                labelDescription1.text = String.Concat(labelDescription1.text, "\n", Wizard.Data.SystemText.Get("Shop_0107"));
                return;
            }
            // Crystal price only: its button is centred and the rupy button is hidden.
            if (info.costCrystal.HasValue)
            {
                this.m_buttonCrystal.gameObject.SetActive(true);
                this.m_buttonCrystal.gameObject.transform.localPosition = BuildDeckSelectBuyMeansDialog.BUY_OBJECTS_CENTER_POS;
                this._SetCrystalBuyObjects(info.costCrystal.Value, onPushBuyCrystalBtnCallBack);
                this.m_buttonRupy.gameObject.SetActive(false);
                return;
            }
            // The fallback is rupy only, so costRupy must have a value here; Nullable.Value throws
            // InvalidOperationException when it is empty.
            this.m_buttonRupy.gameObject.SetActive(true);
            this.m_buttonRupy.gameObject.transform.localPosition = BuildDeckSelectBuyMeansDialog.BUY_OBJECTS_CENTER_POS;
            this._SetRupyBuyObjects(info.costRupy.Value, onPushBuyRupyBtnCallBack);
            this.m_buttonCrystal.gameObject.SetActive(false);
        }

        private void _SetCrystalBuyObjects(Int32 costCrystal, Action onPushButtonCrystal)
        {
            // The held count is read when Init runs and is not refreshed while the dialog stays
            // open.
            this.m_labelCrystalHaveNum.text = PlayerStaticData.UserCrystalCount.ToString();
            this.m_labelCrystalCostNum.text = costCrystal.ToString();
            ShopCommonUtility.SetButtonLabelStyle(this.m_buttonCrystal, this.m_labelCrystalBtnBuy);
            // Clearing first keeps a repeated Init from stacking handlers, which would run the
            // callback more than once per click.
            this.m_buttonCrystal.onClick.Clear();
            // The caller's callback runs before the dialog is closed.
            this.m_buttonCrystal.onClick.Add(new EventDelegate(() => {
                GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
                onPushButtonCrystal();
                this.m_dialog.CloseWithoutSelect();
            }));
        }

        private void _SetRupyBuyObjects(Int32 costRupy, Action onPushButtonRupy)
        {
            this.m_labelRupyHaveNum.text = PlayerStaticData.UserRupyCount.ToString();
            this.m_labelRupyCostNum.text = costRupy.ToString();
            // The rupy button is enabled only when held rupies cover the cost. For example, 500
            // held against a cost of 800 disables it, while 800 held enables it.
            if (PlayerStaticData.UserRupyCount < costRupy)
            {
                this.m_buttonRupy.isEnabled = false;
            }
            else
            {
                this.m_buttonRupy.isEnabled = true;
            }
            ShopCommonUtility.SetButtonLabelStyle(this.m_buttonRupy, this.m_labelRupyBtnBuy);
            this.m_buttonRupy.onClick.Clear();
            this.m_buttonRupy.onClick.Add(new EventDelegate(() => {
                GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
                onPushButtonRupy();
                this.m_dialog.CloseWithoutSelect();
            }));
        }
    }
}
