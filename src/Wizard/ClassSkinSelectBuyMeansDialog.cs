/*
 * Fills a purchase dialog for class costumes, shown for either a single product or a series, and
 * wires up its crystal and rupy buy buttons. Each public Init overload positions and loads the
 * costume image, then passes the shared sale info to _Init, which chooses which buy buttons appear
 * and where from the costs that are set. The series overload also builds two grids by cloning
 * templates: one row per bundled reward, then one entry per product not yet owned, with the
 * product grid placed below the reward grid. A buy click plays a sound, runs the caller's callback
 * and closes the dialog stored by _Init, so Init must run before any click.
 */
using UnityEngine;
using Wizard.Scripts.Network.Data.TaskData.SkinPurchase;
using Cute;

/// <summary>
/// クラス衣装選択後に使用する、購入手段の選択ダイアログを制御するクラス
/// </summary>
namespace Wizard {
    public class ClassSkinSelectBuyMeansDialog : MonoBehaviour {

        /// <summary>
        /// Buy button positions: the center is used when only one currency is offered, and left and
        /// right when both are; all share y = -230.
        /// </summary>
        private static readonly Vector3 BUY_OBJECTS_CENTER_POS =
			new Vector3 (    0.0f, -230.0f);
        private static readonly Vector3 BUY_OBJECTS_LEFT_POS =
			new Vector3 ( -140.0f, -230.0f);
        private static readonly Vector3 BUY_OBJECTS_RIGHT_POS =
			new Vector3 (  140.0f, -230.0f);

        /// <summary>
        /// Costume image position for a single product, versus the series layout shifted left to
        /// make room for the multi-detail object.
        /// </summary>
        private static readonly Vector3 SINGLE_IMAGE_POS =
			new Vector3 (    0.0f,  18.0f);
        private static readonly Vector3 MULTI_IMAGE_POS =
			new Vector3 ( -200.0f,  22.0f);

        /// <summary>
        /// Slots in a cloned reward row's NguiObjs.labels array: slot 0 gets the reward type text,
        /// slot 1 the reward name.
        /// </summary>
        private const int SUPPLY_TYPE_LABEL_INDEX = 0;
        private const int SUPPLY_NAME_LABEL_INDEX = 1;

        [SerializeField]
        private UITexture _uiSkinTexture;

        // 複数セット衣装の場合の、詳細オブジェクト
        [SerializeField]
        private GameObject _multiDetailObj;

        // 複数セット衣装の場合に、含まれる商品を並べるグリッド
        [SerializeField]
        private UIGrid _gridProductList;

        // テンプレートの商品（衣装）オブジェクト
        [SerializeField]
        private GameObject _productTemplate;

        // 衣装の説明文
        [SerializeField]
        private UILabel _labelDescription;

        [SerializeField]
        private UIButton m_buttonRupy;

        [SerializeField]
        private UIButton m_buttonCrystal;

        [SerializeField]
        private GameObject _objectUnderLine;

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

        // 商品報酬のテンプレートオブジェクト
        [SerializeField]
        private GameObject _SupplyTemplate;

        // 商品付属品グリッド
        [SerializeField]
        private UIGrid _gridSupplyParent;

        /// <summary>
        /// Stored by _Init and closed by both buy handlers after the caller's callback has run.
        /// </summary>
        private DialogBase m_dialog;

        /// <summary>
        /// Sets only the fixed captions of the currency and buy labels; Init writes the counts and
        /// costs, so the two do not overwrite each other.
        /// </summary>
        void Start () {
            SystemText text = Data.SystemText;

            m_labelCrystalHaveName.text = text.Get ("Shop_0064");
            m_labelRupyHaveName.text = text.Get ("Shop_0065");

            m_labelCrystalCostName.text = text.Get ("Shop_0061");
            m_labelRupyCostName.text = text.Get ("Shop_0062");

            m_labelCrystalBtnBuy.text = text.Get ("Shop_0098");
            m_labelRupyBtnBuy.text = text.Get ("Shop_0097");
        }

        /// <summary>
        /// Series overload: shows the multi-detail object, loads the image from the ShopClassSkin
        /// path type, then lists the bundled rewards and the unowned products.
        /// </summary>
        public void Init (
			SkinSeriesPurchaseInfo sInfo,
			DialogBase dialog,
            System.Action onPushBuyCrystalBtnCallBack,
            System.Action onPushBuyRupyBtnCallBack) {

            //シリーズの場合は特別オブジェクト表示
            _multiDetailObj.SetActive (true);
            _uiSkinTexture.transform.localPosition = MULTI_IMAGE_POS;

            //販売情報のパスでテクスチャを取得
            _uiSkinTexture.mainTexture = Toolbox.ResourcesManager.LoadObject<Texture> 
				(Toolbox.ResourcesManager.GetAssetTypePath 
					( path : sInfo.saleInfo.path, 
					assetLoadPathType : ResourcesManager.AssetLoadPathType.ShopClassSkin));

			// The shared description and buttons are set up before the grids are built.
			_Init (sInfo.saleInfo, dialog, onPushBuyCrystalBtnCallBack, onPushBuyRupyBtnCallBack);

			//商品報酬付属グリッドの表示
            _SupplyTemplate.gameObject.SetActive (true);
            string strRewardType = null;
            string strRewardName = null;
            //設定されている報酬の数分コンポーネントを設置
            for (int loop = 0; loop < sInfo.rewardTypeList.Count; ++loop) {
                //テンプレートを追加、追加したオブジェクトのNguiObjsコンポーネントのラベルを取得
                UILabel[] labels = NGUITools.AddChild (
					_gridSupplyParent.gameObject , _SupplyTemplate)
					.GetComponent<NguiObjs> ().labels;

                ShopCommonUtility.GetRewardNames (
					sInfo.rewardTypeList [loop], sInfo.rewardDetailIdList [loop], sInfo.rewardNumList [loop],
					out strRewardType, out strRewardName);

                labels [SUPPLY_TYPE_LABEL_INDEX].text = strRewardType;
                labels [SUPPLY_NAME_LABEL_INDEX].text = strRewardName;
            }
            _SupplyTemplate.gameObject.SetActive (false);
            _gridSupplyParent.Reposition ();

            //シリーズの内容を表示するグリッドのy位置を商品報酬グリッドをもとに決定
            float GridTransformPosY = _gridSupplyParent.transform.localPosition.y;
            // The test uses the detail id count but the offset uses the type count; for example, 2
            // rewards with cellHeight 40 move the product grid 2*40+30 = 110 below the reward
            // grid, and with no rewards it sits at the reward grid's y.
            if (0 < sInfo.rewardDetailIdList.Count) {
                GridTransformPosY -= (sInfo.rewardTypeList.Count * _gridSupplyParent.cellHeight + 30);
            }
            // Multiplying Vector3.up by the value also sets x and z of the local position to zero.
            _gridProductList.transform.localPosition = Vector3.up * GridTransformPosY;

            //シリーズ内商品展示グリッドの調整
            _productTemplate.gameObject.SetActive (true);
            for (int loop = 0; loop < sInfo.productList.Count; ++loop) {
                //所持済みはスキップ
                if (sInfo.productList [loop].is_purchased) {
                    continue;
                }
                //テンプレートを追加、追加したオブジェクトのNguiObjsコンポーネントを取得
                GameObject templateObj = NGUITools.AddChild (
					_gridProductList.gameObject, _productTemplate);
                NguiObjs nguiObjs = templateObj.GetComponent<NguiObjs> ();

                // The class data is looked up by the product's leader skin id; label 0 is tinted
                // with its class color and sprite 0 shows its clan icon.
                ClassCharacterMasterData classCharaPrm = GameMgr.GetIns ().
					GetDataMgrIns ().GetCharaPrmBySkinId (sInfo.productList [loop].leader_skin_id); 

                nguiObjs.labels [0].text = sInfo.productList [loop].saleInfo.name;
                ClassCharaPrm.SetClassLabelSetting (nguiObjs.labels [0], classCharaPrm.class_color); 
                nguiObjs.sprites[0].spriteName = ClassCharaPrm.GetIconSpriteName (
					classCharaPrm.clan);
            }
            _productTemplate.gameObject.SetActive (false);
            _gridProductList.Reposition ();
        }

		/// <summary>
		/// Single-product overload: hides the multi-detail object and loads the thumbnail from the
		/// ClassCharaSkinThumbnail path type instead of ShopClassSkin.
		/// </summary>
		public void Init (
			SkinProductInfo pInfo,
			DialogBase dialog,
            System.Action onPushBuyCrystalBtnCallBack,
            System.Action onPushBuyRupyBtnCallBack) {

            //単一の場合は特別オブジェクト非表示
            _multiDetailObj.SetActive (false);
            _uiSkinTexture.transform.localPosition = SINGLE_IMAGE_POS;

            //販売情報のパスでテクスチャを取得
			_uiSkinTexture.mainTexture = Toolbox.ResourcesManager.LoadObject<Texture> 
				(Toolbox.ResourcesManager.GetAssetTypePath 
					( path : pInfo.saleInfo.path, 
						assetLoadPathType : ResourcesManager.AssetLoadPathType.ClassCharaSkinThumbnail ) );

			_Init (pInfo.saleInfo, dialog, onPushBuyCrystalBtnCallBack, onPushBuyRupyBtnCallBack);
		}
        
        private void _Init (
            ShopCommonSaleInfo info,
            DialogBase dialog,
            System.Action onPushBuyCrystalBtnCallBack,
            System.Action onPushBuyRupyBtnCallBack) {

            SystemText systemText = Data.SystemText;
            ResourcesManager resourcesManager = Toolbox.ResourcesManager;

            m_dialog = dialog;
            // Line breaks in the product name are removed before it is inserted into the Shop_0047
            // description text.
            _labelDescription.text = systemText.Get ("Shop_0047", info.name.Replace("\n",string.Empty));

            //クラス衣装が無料なら購入ボタンを表示せず、説明文を追加する。
            if (info.isFree) {
                m_buttonCrystal.gameObject.SetActive (false);
                m_buttonRupy.gameObject.SetActive (false);

                _labelDescription.text += ("\n" + systemText.Get ("Shop_0103"));
                _objectUnderLine.SetActive (false);

            } else {
                // With both costs set, crystal goes on the right, rupy on the left, and the
                // Shop_0107 text is appended.
                if (info.costCrystal != null && info.costRupy != null) {
                    m_buttonCrystal.gameObject.SetActive (true);
                    m_buttonCrystal.gameObject.transform.localPosition = BUY_OBJECTS_RIGHT_POS;
                    _SetCrystalBuyObjects (info.costCrystal.Value, onPushBuyCrystalBtnCallBack);

                    m_buttonRupy.gameObject.SetActive (true);
                    m_buttonRupy.gameObject.transform.localPosition = BUY_OBJECTS_LEFT_POS;
                    _SetRupyBuyObjects (info.costRupy.Value, onPushBuyRupyBtnCallBack);

                    _labelDescription.text += ("\n" + systemText.Get ("Shop_0107"));
                } else {
                    // With one cost, crystal is checked first; the else branch reads
                    // costRupy.Value, so paid info needs at least one cost, and with neither,
                    // Nullable.Value throws InvalidOperationException.
                    if (info.costCrystal != null) {
                        m_buttonCrystal.gameObject.SetActive (true);
                        m_buttonCrystal.gameObject.transform.localPosition = BUY_OBJECTS_CENTER_POS;
                        _SetCrystalBuyObjects (info.costCrystal.Value, onPushBuyCrystalBtnCallBack);
                        m_buttonRupy.gameObject.SetActive (false);
                    } else {
                        m_buttonRupy.gameObject.SetActive (true);
                        m_buttonRupy.gameObject.transform.localPosition = BUY_OBJECTS_CENTER_POS;
                        _SetRupyBuyObjects (info.costRupy.Value, onPushBuyRupyBtnCallBack);
                        m_buttonCrystal.gameObject.SetActive (false);
                    }
                }
            }
        }
        
        /// <summary>
        /// Shows the player's crystal balance and the cost; this button's enabled state is not
        /// changed here, unlike the rupy button.
        /// </summary>
        private void _SetCrystalBuyObjects (int costCrystal, System.Action onPushButtonCrystal) {

            m_labelCrystalHaveNum.text = PlayerStaticData.UserCrystalCount.ToString ();
            m_labelCrystalCostNum.text = costCrystal.ToString ();

            ShopCommonUtility.SetButtonLabelStyle (m_buttonCrystal, m_labelCrystalBtnBuy);

            // Clearing first keeps a repeated Init from stacking a second handler on the button.
            m_buttonCrystal.onClick.Clear ();
            // The click plays the decide sound, runs the caller's action, then closes the dialog
            // without a selection.
            m_buttonCrystal.onClick.Add (new EventDelegate (() => {
                GameMgr.GetIns ().GetSoundMgrIns ().PlaySe (Se.TYPE.SYS_BTN_DECIDE);
                onPushButtonCrystal ();
                m_dialog.CloseWithoutSelect ();
            }));
        }
        
        /// <summary>
        /// Shows the rupy balance and cost, enables the button only when the balance covers the
        /// cost, and binds the click handler.
        /// </summary>
        private void _SetRupyBuyObjects (int costRupy, System.Action onPushButtonRupy) {

            m_labelRupyHaveNum.text = PlayerStaticData.UserRupyCount.ToString ();
            m_labelRupyCostNum.text = costRupy.ToString ();

            // For example, a balance of 900 against a cost of 1000 disables the button, while 1000
            // against 1000 enables it.
            if (PlayerStaticData.UserRupyCount >= costRupy) {
                m_buttonRupy.isEnabled = true;
            } else {
                m_buttonRupy.isEnabled = false;
            }

            // The label style is applied after isEnabled is set.
            ShopCommonUtility.SetButtonLabelStyle (m_buttonRupy, m_labelRupyBtnBuy);

            // Cleared before adding, as for the crystal button, so the handler is bound only once.
            m_buttonRupy.onClick.Clear ();
            m_buttonRupy.onClick.Add (new EventDelegate (() => {
                GameMgr.GetIns ().GetSoundMgrIns ().PlaySe (Se.TYPE.SYS_BTN_DECIDE);
                onPushButtonRupy ();
                m_dialog.CloseWithoutSelect();
            }));
        }
    }
}
