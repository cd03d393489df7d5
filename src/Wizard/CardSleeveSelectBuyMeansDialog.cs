/*
 * Shows a purchase dialog for a card sleeve product and reports which currency the player picked.
 * Start fills the fixed captions once. Init stores the product, the dialog and the purchase
 * callback, loads the sleeve artwork, and picks one of four layouts: free, both currencies,
 * crystal only or rupy only. Each button handler plays a sound, passes the stored product and its
 * sales type to the callback, then closes the dialog. Init must run before either button can be
 * pressed, since the handlers rely on the fields it sets.
 */
namespace Wizard
{
    using UnityEngine;
    using Wizard.Scripts.Network.Data.TaskData.SleevePurchase;
    using System;

    // *******************************************************************
    /// <summary>
    /// スリーブスリーブ購入手段選択ダイアログ用コントローラー
    /// </summary>
    // *******************************************************************
    public class CardSleeveSelectBuyMeansDialog : MonoBehaviour
    {
        /// <summary>
        /// Its maxPerLine is set to the product's sleeve count in Init, so every shown sleeve sits
        /// on one row.
        /// </summary>
        [SerializeField] private UIGrid _sleeveTextureGrid;
        /// <summary>
        /// A fixed pool of texture slots; Init fills as many as the product has sleeves and
        /// disables the rest.
        /// </summary>
        [SerializeField] private UITexture[] _uiSleeveTextureList;
        [SerializeField] private UILabel _labelDescription;
        [SerializeField] private UIButton m_buttonRupy;
        [SerializeField] private UIButton m_buttonCrystal;
        [SerializeField] private GameObject _objectUnderLine;
        [SerializeField] private UILabel m_labelRupyHaveNum;
        [SerializeField] private UILabel m_labelCrystalHaveNum;
        [SerializeField] private UILabel m_labelRupyCostNum;
        [SerializeField] private UILabel m_labelCrystalCostNum;
        [SerializeField] private UILabel m_labelRupyHaveName;
        [SerializeField] private UILabel m_labelCrystalHaveName;
        [SerializeField] private UILabel m_labelRupyCostName;
        [SerializeField] private UILabel m_labelCrystalCostName;
        [SerializeField] private UILabel m_labelRupyBtnBuy;
        [SerializeField] private UILabel m_labelCrystalBtnBuy;

        // NOTE スリープ詳細情報
        private SleeveProductInfo m_productInfo = null;
        // NOTE ダイアログインスタンス
        private DialogBase m_dialog;
        // NOTE ボタン押下時のcallback
        private System.Action<SleeveProductInfo, CardSleevePurchasePage.SalesType> m_OnPushBuyBtnCallBack;

        //==================================================================================
        // Unity関連
        //==================================================================================

        // ボタンオブジェクトの座標定数
        private static readonly Vector3 BUY_OBJECTS_CENTER_POS = new Vector3(0, -230);
        /// <summary>
        /// Left and right are used when both buttons show, with rupy on the left and crystal on the
        /// right; the centre position is used when only one button shows.
        /// </summary>
        private static readonly Vector3 BUY_OBJECTS_LEFT_POS = new Vector3(-140f, -230);
        private static readonly Vector3 BUY_OBJECTS_RIGHT_POS = new Vector3(140f, -230);

        private void Start()
        {
            // These captions do not depend on the product, so they are set once here rather than
            // in Init.
            var textData = Data.SystemText;
            this.m_labelCrystalHaveName.text = textData.Get("Shop_0064");
            this.m_labelRupyHaveName.text = textData.Get("Shop_0065");
            this.m_labelCrystalCostName.text = textData.Get("Shop_0061");
            this.m_labelRupyCostName.text = textData.Get("Shop_0062");
            this.m_labelCrystalBtnBuy.text = textData.Get("Shop_0098");
            this.m_labelRupyBtnBuy.text = textData.Get("Shop_0097");
        }

        //==================================================================================
        // 公開関数
        //==================================================================================

        /// <summary>
        /// ダイアログ情報の初期化
        /// </summary>
        /// <param name="productInfo"></param>
        /// <param name="dialog"></param>
        /// <param name="onPushBuyBtnCallBack"></param>
        public void Init(SleeveProductInfo productInfo, DialogBase dialog, System.Action<SleeveProductInfo, CardSleevePurchasePage.SalesType> onPushBuyBtnCallBack)
        {
            var textData = Data.SystemText;
            var resourceManager = Cute.Toolbox.ResourcesManager;

            // Kept for OnPushButtonCrystal and OnPushButtonRupy, which read these three fields
            // when a button is pressed.
            this.m_OnPushBuyBtnCallBack = onPushBuyBtnCallBack;
            this.m_productInfo = productInfo;
            this.m_dialog = dialog;

            // Line breaks are stripped from the product name before it is inserted into the
            // description text.
            this._labelDescription.text = textData.Get("Shop_0047", productInfo.name.Replace("\n", string.Empty));
            for (int i = 0; i < this._uiSleeveTextureList.Length; i++)
            {
                // With 4 slots and 2 sleeves, slots 0 and 1 get textures and slots 2 and 3 are
                // disabled; a product with more sleeves than slots shows only the first ones.
                if (i < productInfo.sleeveIdList.Count)
                {
                    this._uiSleeveTextureList[i].enabled = true;
                    // The sleeve id is looked up in the master SleeveIdDic to find its asset path,
                    // and the texture is loaded with local caching.
                    this._uiSleeveTextureList[i].mainTexture = Cute.Toolbox.ResourcesManager.LoadObject<Texture>(
                        Cute.Toolbox.ResourcesManager.GetAssetTypePath(Data.Master.SleeveIdDic[productInfo.sleeveIdList[i]].sleeve_path, 
                        Cute.ResourcesManager.AssetLoadPathType.SleeveTexture, true), localCache: true);
                }
                else
                {
                    this._uiSleeveTextureList[i].enabled = false;
                }
            }
            // Reposition lays the grid out again after the slot count and enabled states change.
            this._sleeveTextureGrid.maxPerLine = productInfo.sleeveIdList.Count;
            this._sleeveTextureGrid.Reposition();

            // A free product gets no purchase buttons, so neither click handler can be reached
            // from this layout; an extra line is added to the description and the underline is
            // hidden.
            if (productInfo.is_free)
            {
                //************************************************************************
                // NOTE 無料パターン
                //************************************************************************
                this.m_buttonCrystal.gameObject.SetActive(false);
                this.m_buttonRupy.gameObject.SetActive(false);

                this._labelDescription.text += "\n" + textData.Get("Shop_0103");
                this._objectUnderLine.SetActive(false);
            }
            else
            {
                // Both costs present means both currencies are offered, so the buttons are placed
                // side by side and an extra explanation line is appended.
                if (productInfo.cost_crystal.HasValue && productInfo.cost_rupy.HasValue)
                {
                    //************************************************************************
                    // NOTE 両対応
                    //************************************************************************

                    // ボタン表示
                    this.m_buttonCrystal.gameObject.SetActive(true);
                    this.m_buttonCrystal.gameObject.transform.localPosition = BUY_OBJECTS_RIGHT_POS;
                    // 水晶ボタンの設定
                    this._SetCrystalBuyObjects(productInfo);

                    // ボタン表示
                    this.m_buttonRupy.gameObject.SetActive(true);
                    this.m_buttonRupy.gameObject.transform.localPosition = BUY_OBJECTS_LEFT_POS;
                    // ポイントボタンの設定
                    this._SetRupyBuyObjects(productInfo);

                    this._labelDescription.text += "\n" + textData.Get("Shop_0048");
                }
                else if (productInfo.cost_crystal.HasValue)
                {
                    //************************************************************************
                    // NOTE 水晶のみ
                    //************************************************************************

                    // ボタン表示
                    this.m_buttonCrystal.gameObject.SetActive(true);
                    // Crystal is the only option here, so its button moves to the centre.
                    this.m_buttonCrystal.gameObject.transform.localPosition = BUY_OBJECTS_CENTER_POS;
                    // 水晶ボタンの設定
                    this._SetCrystalBuyObjects(productInfo);

                    //ポイントボタンをなくす
                    this.m_buttonRupy.gameObject.SetActive(false);

                }
                else // NOTE ルピーのみ
                {
                    //************************************************************************
                    // NOTE ルピーのみ
                    //************************************************************************

                    // ボタン表示
                    this.m_buttonRupy.gameObject.SetActive(true);
                    // This branch runs whenever cost_crystal is null. If cost_rupy is also null,
                    // the cost label is empty and _SetRupyBuyObjects disables the button.
                    this.m_buttonRupy.gameObject.transform.localPosition = BUY_OBJECTS_CENTER_POS;
                    // ポイントボタンの設定
                    this._SetRupyBuyObjects(productInfo);

                    // 水晶ボタンをなくす
                    this.m_buttonCrystal.gameObject.SetActive(false);
                }
            }

        }

        /// <summary>
        /// ダイアログのクローズ
        /// </summary>
        public void OnPushButtonCrystal()
        {
            // The callback runs before the dialog closes, so the purchase handling starts while
            // the dialog is still open.
            GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);

            // 水晶での購入処理
            this.m_OnPushBuyBtnCallBack(this.m_productInfo, CardSleevePurchasePage.SalesType.crystal);

            // Closes the dialog without reporting a selection; the choice has already been passed
            // on through the callback.
            this.m_dialog.CloseWithoutSelect();
        }

        /// <summary>
        /// ダイアログのクローズ
        /// </summary>
        public void OnPushButtonRupy()
        {
            // Same order as the crystal handler: sound, callback with the rupy sales type, then
            // close.
            GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);

            // ルピーでの購入処理
            this.m_OnPushBuyBtnCallBack(this.m_productInfo, CardSleevePurchasePage.SalesType.rupy);

            this.m_dialog.CloseWithoutSelect();

        }

        //==================================================================================
        // プライベート関数
        //==================================================================================

        /// <summary>
        /// 水晶購入に必要なオブジェクトのセットアップ
        /// </summary>
        /// <param name="productInfo"></param>
        private void _SetCrystalBuyObjects(SleeveProductInfo productInfo)
        {
            // 持ち数の設定
            this.m_labelCrystalHaveNum.text = PlayerStaticData.UserCrystalCount.ToString();
            // 必要数の設定
            this.m_labelCrystalCostNum.text = productInfo.cost_crystal.ToString();
            //所持が不足ならラベルの色を変更(ボタンが連動するのでラベルの変更を担当。
            ShopCommonUtility.SetButtonLabelStyle(this.m_buttonCrystal, this.m_labelCrystalBtnBuy);
        }

        /// <summary>
        /// ルピー購入に必要なオブジェクトのセットアップ
        /// </summary>
        /// <param name="productInfo"></param>
        private void _SetRupyBuyObjects(SleeveProductInfo productInfo)
        {
            // 持ち数の設定
            this.m_labelRupyHaveNum.text = PlayerStaticData.UserRupyCount.ToString();
            // 必要数の設定
            this.m_labelRupyCostNum.text = productInfo.cost_rupy.ToString();
            //所持が不足ならラベルの色を変更(ボタンが連動するのでラベルの変更を担当。
            if (productInfo.cost_rupy.HasValue && PlayerStaticData.UserRupyCount >= productInfo.cost_rupy.Value)
            {
                // The balance must be at least the cost. For example, a balance of 500 against a
                // cost of 300 enables the button, a balance of 200 disables it, and an equal
                // balance counts as enough.
                this.m_buttonRupy.isEnabled = true;
            }
            else
            {
                this.m_buttonRupy.isEnabled = false;
            }
            // This is applied after the enable state is decided, so the buy label's style matches
            // the button's final state.
            ShopCommonUtility.SetButtonLabelStyle(this.m_buttonRupy, this.m_labelRupyBtnBuy);

        }

    }
}
