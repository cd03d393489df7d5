/*
 * Shows one build-deck shop product on a plate. SetData fills the name, thumbnail, class icon and
 * cost labels from a BuildDeckProductInfo and hooks the buy button and the deck image tap to
 * handlers passed in by the caller. It then calls _SetBuyButton, which switches the plate between
 * a purchasable state and a purchased state. A plate can be filled again with another product, so
 * each handler is replaced on every call rather than added to.
 */
using System;

using UnityEngine;

using Cute;
using Toolbox = Cute.Toolbox;

using static Wizard.Data;
using Wizard.Scripts;


namespace Wizard.Scripts.Network.Data.TaskData.BuildDeckPurchase
{

    public class BuildDeckPlate : MonoBehaviour
    {
        /// <summary>
        /// Character limit passed to ShopCommonUtility.TrimProductName for the single-product name
        /// layout.
        /// </summary>
        const int MAX_LENGTH_VIEW_SINGLE_PRODUCT_NAME = 35;
        /// <summary>
        /// Local position that SetData moves the product name label to before setting its text.
        /// </summary>
        readonly Vector3 POS_VIEW_SINGLE_PRODUCT_NAME = new Vector3(13.0f, -52.0f, 0.0f);
        readonly Vector3 POS_VIEW_MULTI_PRODUCT_NAME = new Vector3(0.0f, -52.0f, 0.0f); // 未使用だけど一応設定しておく


        #region isnpector references

        [SerializeField]
        UIEventListener _eventListenerDeckImage = null;

        [SerializeField]
        UILabel _labelFree = null;
        [SerializeField]
        UILabel _labelCostCrystal = null;
        [SerializeField]
        UILabel _labelCostRupy = null;

        [SerializeField]
        UIButton    m_BtnBuy        = null;
        [SerializeField]
        UILabel     m_LabelBuy      = null;
        [SerializeField]
        UILabel     m_LabelPurchased    = null;

        [SerializeField]
        UILabel     _LabelPurchaseNum   = null;

        [SerializeField]
        UILabel     _LabelProductName   = null;

        [SerializeField]
        UITexture   _uiDeckTexture      = null;

        [SerializeField]
        UISprite    _spriteClassColorIcon = null;

        #endregion

        #region public members

        public BuildDeckProductInfo ProductInfo { get; private set; }
        public BuildDeckPurchaseInfo SeriesInfo { get; private set; }
        public Texture ImageTexture { get; private set; }

        #endregion

        void Start()
        {
            // Only the label's text is set here; _SetBuyButton decides whether the label is shown.
            this.m_LabelPurchased.text = Wizard.Data.SystemText.Get("Shop_0100");
        }

        /// <summary>
        /// 表示データの設定を行う
        /// </summary>
        /// <param name="productInfo">表示する商品情報</param>
        /// <param name="onPushBuyBtnCallback">購入ボタンを押した時の処理</param>
        /// <param name="onTapDeckImage">デッキ画像をタップした時の処理</param>
        public void SetData(
            BuildDeckProductInfo productInfo,
            EventDelegate onPushBuyBtnCallback,
            Action onTapDeckImage
        )
        {
            // SeriesInfo is left null after every SetData call, and only ProductInfo keeps the
            // given product.
            this.SeriesInfo = null;
            this.ProductInfo = productInfo;

            //
            // クラスデータ
            //
            ClassCharacterMasterData classData = GameMgr.GetIns().GetDataMgrIns().GetCharaPrmByClassId(productInfo.leader_id);

			// 商品名
            this._LabelProductName.transform.localPosition = POS_VIEW_SINGLE_PRODUCT_NAME;
            // The name is trimmed to at most MAX_LENGTH_VIEW_SINGLE_PRODUCT_NAME (35) characters
            // by ShopCommonUtility.
            this._LabelProductName.text = ShopCommonUtility.TrimProductName(productInfo.saleInfo.name, MAX_LENGTH_VIEW_SINGLE_PRODUCT_NAME);
            // classData comes from the product's leader_id, so the label's class styling follows
            // that leader's class color.
            ClassCharaPrm.SetClassLabelSetting(this._LabelProductName, classData.class_color);

            // The thumbnail path is built from saleInfo.path with the ShopBuildDeckThumbnail load
            // type, and LoadObject returns the texture directly.
            this._uiDeckTexture.mainTexture = Cute.Toolbox.ResourcesManager.LoadObject<Texture>(
                Cute.Toolbox.ResourcesManager.GetAssetTypePath(productInfo.saleInfo.path, Cute.ResourcesManager.AssetLoadPathType.ShopBuildDeckThumbnail)
            );

            this._spriteClassColorIcon.gameObject.SetActive(true);
            // The icon sprite is chosen from the clan of the same leader's class data.
            this._spriteClassColorIcon.spriteName = ClassCharaPrm.GetIconSpriteName(classData.clan);

            // Clearing first keeps callbacks from earlier SetData calls off the button; without
            // it, one click would run every handler added so far.
            this.m_BtnBuy.onClick.Clear();
            this.m_BtnBuy.onClick.Add(onPushBuyBtnCallback);
            this._eventListenerDeckImage.onClick = null;
            // Assigning the delegate replaces any earlier tap handler, and the tapped GameObject
            // argument is ignored.
            this._eventListenerDeckImage.onClick = (GameObject _) => { onTapDeckImage.Call(); };

            // コストをセットする
            ShopCommonUtility.SetCostInfo(productInfo.saleInfo, this._labelCostCrystal, this._labelCostRupy, this._labelFree);

            // 購入ボタンのセットをする
            this._SetBuyButton(productInfo);
        }


        /// <summary>
        /// 購入ボタンのセットを行う
        /// </summary>
        /// <param name="productInfo"></param>
        private void _SetBuyButton (BuildDeckProductInfo productInfo)
        {
            if (!productInfo.is_purchased)
            {
                this.m_BtnBuy.gameObject.SetActive(true);
                // Both the button's object and its enabled state are set, so the plate shows a
                // working button when a product is not yet purchased.
                this.m_BtnBuy.isEnabled = true;
                this.m_LabelPurchased.gameObject.SetActive(false);
                this._LabelPurchaseNum.gameObject.SetActive(true);

                if (productInfo.saleInfo.isFree) {
                    this.m_LabelBuy.text = SystemText.Get("Shop_0099");
                } else {
                    this.m_LabelBuy.text = SystemText.Get("Shop_0095");

                    // 1回目の価格のみで、まだ購入していない場合は表示を変える
                    if (productInfo.is_first_price && productInfo.purchase_num_current <= 0) {
                        // A first-price product with zero or fewer purchases gets a fixed text
                        // instead of a remaining count.
                        this._LabelPurchaseNum.text = SystemText.Get("Shop_0122");
                    } else {
                        // Remaining purchases equal max minus current: with purchase_num_max 3 and
                        // purchase_num_current 1, Shop_0123 receives "2".
                        var remainingTimes = productInfo.purchase_num_max - productInfo.purchase_num_current;
                        this._LabelPurchaseNum.text = SystemText.Get("Shop_0123", remainingTimes.ToString());
                    }
                }
            }
            else
            {
                // A purchased product hides the buy button and count label and shows the purchased
                // label, and m_LabelBuy is left as it was.
                this.m_BtnBuy.gameObject.SetActive(false);
                this.m_LabelPurchased.gameObject.SetActive(true);
                this._LabelPurchaseNum.gameObject.SetActive(false);
            }
        }
    }
}
