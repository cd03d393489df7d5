/*
 * Runs the build-deck shop page. On open it asks the server for sale info and loads every series'
 * drum-roll and title images. It then builds a drum-roll selector whose choice fills the title
 * logo, the description and a wrapped scroll list of product plates. Thumbnails for a chosen
 * series load on demand into a small reference-counted cache of up to four series, which is freed
 * when the page closes. A plate's buy button leads through a payment-method dialog and a
 * cost-checked confirm dialog to a purchase request that cannot run twice at once. After a
 * successful purchase the page reloads sale info and refreshes the plate or series that was
 * bought. When an empty deck slot exists, it can also open the bought deck in the deck editor
 * using the deck's code.
 */
using Cute;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Wizard.DeckCardEdit;

namespace Wizard.Scripts.Network.Data.TaskData.BuildDeckPurchase
{
    /// <summary>
    /// ビルドデッキ販売
    /// </summary>
    public class BuildDeckPurchasePage : UIBase
    {
        /// <summary>
        /// Upper bound on how many series have their thumbnails held in memory at once; when a
        /// fifth series is selected, onSelectSeries first evicts one cached series.
        /// </summary>
        private const int MAX_SERIES_CACHE_NUM = 4;
        /// <summary>
        /// Used both as the wrap content's lowest item index and as the fallback drum-roll position
        /// when no remembered or recommended series is found.
        /// </summary>
        private const int DEFAULT_INDEX = 0;
        /// <summary>
        /// Series ID opened first when the player has no remembered last-purchase series, or when
        /// that series is no longer on sale.
        /// </summary>
        private const int DEFAULT_SERIES_ID = 100;

        [SerializeField] UITexture _bgTexture;
        [SerializeField] UITexture _titleLogoTexture;
        [SerializeField] UILabel _labelSeriesDescription;
        [SerializeField] UIScrollView _scrollView;
        [SerializeField] UIWrapContent _wrapContent;
        [SerializeField] GameObject _prefabDialogSelectBuyMeans;
        [SerializeField] PurchaseConfirm _prefabDialogPurchaseConfirm;
        [SerializeField] BuildDeckDetailWindow _prefabDialogBuildDeckDetail;
        [SerializeField] CardDetailUI _cardDetailPrefab;
        CardDetailUI _cardDetail;
        [SerializeField] UICardList _cardListPrefab;
        UICardList _uiCardListClass;
        [SerializeField] DrumrollScrollManager _drumrollManager;

        // Seriesスクコロ資源のリスト
        List<Texture> _drumrollSeriesImageList = new List<Texture>();
        // シリーズタイトル画像のリスト
        List<UnityEngine.Texture> _seriesTitleImageList = new List<Texture>();
        /// <summary>
        /// Series currently shown; set by onSelectSeries and replaced in _ReloadBuildDeckInfo.
        /// _OnInitializeItem reads its product list to fill plates.
        /// </summary>
        BuildDeckSeriesPurchaseInfo _selectSeriesInfo;
        // シリーズIDキャッシュ用リスト
        List<int> _cacheSeriesIndexList;
        // キャッシュカウント用リスト
        List<int> _cacheRefCountList;

        /// <summary>
        /// Product being bought; set just before the buy request and read by onSuccessPurchase,
        /// then cleared to null at the end of the reload callback.
        /// </summary>
        BuildDeckProductInfo _purchaseProductInfo;
        /// <summary>
        /// Deck code and name are copied here on purchase success because _purchaseProductInfo is
        /// cleared by the reload, possibly before the player presses the dialog button that needs
        /// them.
        /// </summary>
        string _purchaseDeckCode = string.Empty;
        string _purchaseDeckName = string.Empty;
        /// <summary>
        /// Plate whose buy button was pressed; after a reload it is refreshed in place if it still
        /// shows the purchased product.
        /// </summary>
        BuildDeckPlate _selectPlate;

        /// <summary>
        /// Asset paths of series images loaded by loadSeriesImages, released as one group in
        /// onClose; recreated in onOpen before the info request so the load can append to it.
        /// </summary>
        List<string> _loadedResourceList;
        /// <summary>
        /// Each dialog field is checked for null before a new dialog of that kind is created, so
        /// only one of each kind is opened through these guards.
        /// </summary>
        DialogBase _dialogPurchaseConfirm;
        DialogBase _dialogSelectBuyMeans;
        DialogBase _dialogProductDetail;
        DialogBase _dialogCrystalShortage;

        /// <summary>
        /// True from the moment a buy request starts until its success, failure or
        /// result-code-error callback runs; StartBuyBuildDeck ignores calls while it is set.
        /// </summary>
        bool _isBuyConnect;

        // 全デッキ販売のダイアログを表示するレイヤー
        private const string LAYER_DIALOG_PRODUCT_DETAIL = "MyPage";
        // ダイアログのSortingOrder
        private const int SORTODER_DIALOG_PRODUCT_DETAIL = 2;
        // ダイアログのデフォルト表示Depth
        private const int DEPTH_DIALOG_PRODUCT_DETAIL = 140;


        public override void onFirstStart()
        {
            // Capacity matches the cache limit. The two lists are parallel: entry i of the second
            // holds the selection count for the series index at entry i of the first.
            _cacheSeriesIndexList = new List<int>(MAX_SERIES_CACHE_NUM);
            _cacheRefCountList = new List<int>(MAX_SERIES_CACHE_NUM);

            // The wrap content asks _OnInitializeItem to fill each recycled plate; its maxIndex is
            // set later per series by ResetBuildDeckScroll.
            _wrapContent.onInitializeItem = _OnInitializeItem;
            _wrapContent.minIndex = DEFAULT_INDEX;
            
            IsShowFooterMenu = true;
            _bgTexture.gameObject.layer = LayerMask.NameToLayer("FrontUI");

            //top back menuの生成
            UIManager.ChangeViewSceneParam changeViewSceneParam_noCutCardMotion_shopCard = new UIManager.ChangeViewSceneParam();
            // The back button returns to the my-page view with these parameters, and when the view
            // change finishes it goes on to the card shop.
            changeViewSceneParam_noCutCardMotion_shopCard.MyPageMenuIndex = 5;
            changeViewSceneParam_noCutCardMotion_shopCard.IsCutCardMotion = true;
            changeViewSceneParam_noCutCardMotion_shopCard.OnFinishChangeView = () =>
            {
                MyPageUINew.GetInstance().GoToShopCard();
            };
            var topObj = UIManager.GetInstance().creatTopBar
                (gameObject
                , (string)Wizard.Data.SystemText.Get("Shop_0116")
                , UIManager.ViewScene.MyPage
                , true
                , changeViewSceneParam_noCutCardMotion_shopCard);
            // The top bar is put on the same layer as the product detail dialog so both render in
            // the same camera layer.
            topObj.layer = LayerMask.NameToLayer(LAYER_DIALOG_PRODUCT_DETAIL);

            // カードID指定してカードの詳細ページを呼び出すプレハブ.
            _cardDetail = Instantiate(_cardDetailPrefab) as CardDetailUI;
            // The single card detail instance is made a child of the page, reset to local origin
            // and unit scale, and hidden until a card is inspected.
            _cardDetail.transform.parent = this.transform;
            _cardDetail.transform.localPosition = Vector3.zero;
            _cardDetail.transform.localScale = Vector3.one;
            _cardDetail.Initialize(LayerMask.NameToLayer("Detail"));
            _cardDetail.gameObject.SetActive(false);

            // カード一覧表示
            _uiCardListClass = Instantiate(_cardListPrefab).GetComponent<UICardList>();
            _uiCardListClass.SetActive(false);
            // The card list shares the card detail instance created above; the list is later
            // passed to each product detail window so cards in a deck can be inspected.
            _uiCardListClass.Init(gameObject, _cardDetail, null, null, "Detail", true, null);

            base.onFirstStart();
        }

        protected override void onOpen()
        {
            base.onOpen();
            // Must exist before the info request finishes, because loadSeriesImages appends loaded
            // paths to this list.
            _loadedResourceList = new List<string>();
            StartGetBuildDeckInfo(OnBuildDeckInfoRequestFinished);
        }

        protected override void onClose()
        {
            // Thumbnail groups for cached series are released first, then the series and title
            // images recorded during loading.
            AllDeleteCacheSeries();
            
            if (_loadedResourceList != null)
            {
                ResourcesManager.RemoveAssetGroup(_loadedResourceList);
                _loadedResourceList = null;
            }
            base.onClose();
        }

        private void StartGetBuildDeckInfo(System.Action<NetworkTask.ResultCode> callbackOnSuccess)
        {
            var task = new BuildDeckPurchaseInfoTask();
            task.SetParameter();
            // The callback runs through the network manager's coroutine; here only a success
            // callback is given.
            StartCoroutine(Toolbox.NetworkManager.Connect(task, callbackOnSuccess));
        }

        private void StartBuyBuildDeck(ShopCommonUtility.SalesType costType, int id)
        {
            // Guard against a second tap while a purchase request is in flight; each of the three
            // response handlers clears the flag again.
            if (_isBuyConnect) { return; }
            _isBuyConnect = true;

            UIManager.GetInstance().createInSceneCenterLoading();

            var task = new BuildDeckBuyTask();
            task.SetParameter(id, costType);
            // Success, failure and result-code error each have their own handler; the last two
            // close the loading indicator opened above.
            StartCoroutine(Toolbox.NetworkManager.Connect(task, onSuccessPurchase, _OnFailurePurchase, _OnResultCodeError));
        }

        // ビルドデッキ情報取得完了時の処理
        private void OnBuildDeckInfoRequestFinished(NetworkTask.ResultCode error)
        {
            StartCoroutine(
                loadSeriesImages(() =>
                {
                    // With no series images there is nothing to show, so the scene is marked ready
                    // without building the drum-roll.
                    if (_drumrollSeriesImageList.Count <= 0)
                    {
                        UIManager.GetInstance().OnReadyViewScene();
                        return;
                    }

                    // 前回購入のデッキを選択させていた場合はそれを初期表示位置にする
                    int lastSeriesId = PlayerPrefsWrapper.GetValue(PlayerPrefsWrapper.LAST_PURCHASE_DECK_SERIES_ID);
                    // Initial position is chosen in three steps. For example, with series IDs
                    // [100, 205, 310] and a stored last ID of 310, index 2 is used. If the stored
                    // ID is absent, the series with ID 100 is used (index 0 here), and if that is
                    // also missing, index 0 is used.
                    int seriesIndex = Wizard.Data.BuildDeckPurchaseInfo.seriesList.FindIndex(data => data._seriesId == lastSeriesId);
                    //なければレコメンドのシリーズを開く
                    if (seriesIndex < 0)
                    {
                        seriesIndex = Wizard.Data.BuildDeckPurchaseInfo.seriesList.FindIndex(data => data._seriesId == DEFAULT_SERIES_ID);
                        //レコメンドもなければ0個目
                        if (seriesIndex < 0)
                        {
                            seriesIndex = DEFAULT_INDEX;
                        }
                    }

                    //NEW表示用のリスト
                    var isNewList = new List<bool>(Wizard.Data.BuildDeckPurchaseInfo.seriesList.Count);
                    // Flags are taken in seriesList order, so they line up with the drum-roll
                    // images loaded in the same order.
                    for (int i = 0; i < Wizard.Data.BuildDeckPurchaseInfo.seriesList.Count; i++)
                    {
                        isNewList.Add(Wizard.Data.BuildDeckPurchaseInfo.seriesList[i]._isNew);
                    }

                    //演出開始
                    StartCoroutine(
                        _drumrollManager.CreateDrumrollScroll_Coroutine(_drumrollSeriesImageList,
                                                                        seriesIndex,
                                                                        (index) => { onSelectSeries(index); },
                                                                        () =>
                                                                        {
                                                                            // Once the drum-roll animation finishes, the
                                                                            // starting series is selected and the view is
                                                                            // reported ready; later drum-roll moves call
                                                                            // onSelectSeries with the new index.
                                                                            onSelectSeries(seriesIndex);
                                                                            UIManager.GetInstance().OnReadyViewScene();
                                                                        },
                                                                        isNewList
                                                                        )
                                    );
                })
            );
        }

        // シリーズのドラムスクロール画像と、タイトル画像読み込み
        private IEnumerator loadSeriesImages(System.Action callBack = null)
        {
            //読み込むリソースの取得
            List<string> assetList = new List<string>();
            // Each series adds two paths, its drum-roll image and its title logo, and one shared
            // icon path is added after the loop; three series therefore request seven assets.
            var seriesList = Wizard.Data.BuildDeckPurchaseInfo.seriesList;
            for (int i = 0; i < seriesList.Count; i++)
            {
                //ドラムスクロール画像
                assetList.Add(ResourcesManager.GetAssetTypePath(seriesList[i]._drumrollPath, ResourcesManager.AssetLoadPathType.ShopBuildDeck, false));
                //タイトルロゴ画像
                assetList.Add(ResourcesManager.GetAssetTypePath(seriesList[i]._titlePath, ResourcesManager.AssetLoadPathType.ShopBuildDeck, false));
            }
            assetList.Add(ResourcesManager.GetAssetTypePath("cmn_shop_icon_1", ResourcesManager.AssetLoadPathType.Effect2D, false));

            //リソース読み込み
            yield return StartCoroutine(ResourcesManager.LoadAssetGroupAsync(assetList));
            // Paths are recorded so onClose can release the same group.
            _loadedResourceList.AddRange(assetList);

            //読み込みが終わったら格納する
            _drumrollSeriesImageList.Clear();
            // Both lists are rebuilt in seriesList order, so index i of each matches series i;
            // onSelectSeries uses that index to pick the title logo.
            _seriesTitleImageList.Clear();
            for (int i = 0; i < seriesList.Count; i++)
            {
                //ドラムスクロール画像
                var itemImage = ResourcesManager.LoadObject(ResourcesManager.GetAssetTypePath(seriesList[i]._drumrollPath, ResourcesManager.AssetLoadPathType.ShopBuildDeck), true) as Texture;
                _drumrollSeriesImageList.Add(itemImage);
                //タイトルロゴ画像
                var logoImage = ResourcesManager.LoadObject(ResourcesManager.GetAssetTypePath(seriesList[i]._titlePath, ResourcesManager.AssetLoadPathType.ShopBuildDeck), true) as Texture;
                _seriesTitleImageList.Add(logoImage);
            }

            callBack.Call();
        }

        // 選択中のシリーズを更新
        void onSelectSeries(int seriesIndex)
        {
            // Text and logo update at once, while the plate list refreshes only after the series'
            // thumbnails are available, either from the cache or after loading.
            _selectSeriesInfo = Wizard.Data.BuildDeckPurchaseInfo.seriesList[seriesIndex];
            _titleLogoTexture.mainTexture = _seriesTitleImageList[seriesIndex];
            _labelSeriesDescription.text = _selectSeriesInfo._introduction;

            // キャッシュに登録されているかを確認
            int cacheIndex = _cacheSeriesIndexList.IndexOf(seriesIndex);
            // A cache hit only raises the hit count and resets the scroll, since the thumbnails
            // are already loaded.
            if (cacheIndex != -1)
            {
                // 登録されていればキャッシュカウントを増やしておく
                _cacheRefCountList[cacheIndex]++;
                // スクロールビュー更新
                ResetBuildDeckScroll( _selectSeriesInfo.productList.Count );
            }
            else
            {
                // 登録最大数を越えていないかを確認
                if (_cacheSeriesIndexList.Count >= MAX_SERIES_CACHE_NUM)
                {
                    // 最もカウントが低いものを探して削除する
                    //まず１つ目の情報を入れておく
                    int minCount = _cacheRefCountList[0];
                    // Holds a position in the cache lists, not a series index.
                    int deleteCacheSeriesIndex = 0;
                    //順に比較して最小値なら上書き
                    for (int i = 1; i < _cacheRefCountList.Count; i++)
                    {
                        if (minCount > _cacheRefCountList[i])
                        {
                            minCount = _cacheRefCountList[i];
                            deleteCacheSeriesIndex = i;
                        }
                    }
                    //キャッシュから削除
                    DeleteCacheSeriesByCashIndex(deleteCacheSeriesIndex);
                }

                // 選択されたシリーズのサムネイル画像を読み込み
                StartCoroutine(
                    loadBuildDecks(() => {
                        // スクロールビュー更新
                        ResetBuildDeckScroll( _selectSeriesInfo.productList.Count );
                        // シリーズIDをキャッシュに登録
                        _cacheSeriesIndexList.Add(seriesIndex);
                        // The series is added to the cache only after its thumbnails finish
                        // loading, starting with a count of 1.
                        _cacheRefCountList.Add(1);

                    })
                );
            }
        }

        // 指定キャッシュのシリーズを削除
        private void DeleteCacheSeriesByCashIndex(int cacheIndex)
        {
            //シリーズ番号
            var seriesIndex = _cacheSeriesIndexList[cacheIndex];

            //所有するデッキ分リソースを削除
            List<string> assetList = new List<string>();
            // Thumbnail paths are rebuilt from the series' current product list and released as
            // one group.
            var deckList = Wizard.Data.BuildDeckPurchaseInfo.seriesList[seriesIndex].productList;
            for (int i = 0; i < deckList.Count; i++)
            {
                assetList.Add(ResourcesManager.GetAssetTypePath(deckList[i].saleInfo.path, ResourcesManager.AssetLoadPathType.ShopBuildDeckThumbnail, false));
            }
            ResourcesManager.RemoveAssetGroup(assetList);

            //キャッシュデータを削除
            _cacheSeriesIndexList.RemoveAt(cacheIndex);
            // Both parallel lists drop the same position so they stay aligned.
            _cacheRefCountList.RemoveAt(cacheIndex);
        }


        // すべてのシリーズを削除
        private void AllDeleteCacheSeries()
        {
            //所有する全シリーズ全デッキ分リソースを削除
            List<string> assetList = new List<string>();
            // Gathers thumbnail paths of every cached series into one list so they are released in
            // a single call.
            for (int i = 0; i < _cacheSeriesIndexList.Count; i++)
            {
                //キャッシュシリーズの中で
                var deckList = Wizard.Data.BuildDeckPurchaseInfo.seriesList[ _cacheSeriesIndexList[i] ].productList;
                for (int j = 0; j < deckList.Count; j++)
                {
                    //1デッキづつリソースがあれば削除
                    assetList.Add(ResourcesManager.GetAssetTypePath(deckList[j].saleInfo.path, ResourcesManager.AssetLoadPathType.ShopBuildDeckThumbnail, false));
                }
            }
            ResourcesManager.RemoveAssetGroup(assetList);

            //キャッシュデータをクリア
            _cacheSeriesIndexList.Clear();
            // Clearing both lists means the next selection after reopening loads thumbnails again.
            _cacheRefCountList.Clear();
        }

        // ビルドデッキのサムネイル画像読み込み
        private IEnumerator loadBuildDecks(System.Action callBack = null)
        {
            // 通信待ちの為、インジケータを表示
            UIManager.GetInstance().createInSceneCenterLoading(false, false, true);

            // One thumbnail path per product of the selected series; a blocking loading indicator
            // covers the page until the whole group is loaded.
            List<string> listResource = new List<string>();
            var productList = _selectSeriesInfo.productList;
            for (int i = 0; i < productList.Count; i++)
            {
                //リソース読み込み
                listResource.Add(ResourcesManager.GetAssetTypePath(productList[i].saleInfo.path, ResourcesManager.AssetLoadPathType.ShopBuildDeckThumbnail, false));
            }
            yield return StartCoroutine(ResourcesManager.LoadAssetGroupAsync(listResource));

            // インジケータを非表示
            UIManager.GetInstance().closeInSceneCenterLoading();

            // The callback runs only after the indicator has been closed.
            callBack.Call();
        }

        // 商品数に合わせてスクロールビュー表示位置などを初期化
        void ResetBuildDeckScroll(int productCount)
        {
            // Item indices run from 0 to productCount − 1; five products give indices 0 to 4.
            // Positions are re-sorted and the scroll is reset to its start before items are
            // wrapped again, which calls _OnInitializeItem.
            _wrapContent.maxIndex = productCount - 1;
            _wrapContent.SortBasedOnScrollMovement();
            _scrollView.ResetPosition();
            _wrapContent.WrapContent();
        }

        void _OnInitializeItem(GameObject go, int wrapIndex, int realIndex)
        {
            // No series is selected yet, so no plate can be filled.
            if (_selectSeriesInfo == null)
            {
                // OnClose呼ばれた場合に存在しないseriesInfoの値参照してエラー出ていたため。
                return;
            }

            // 商品数を越えていたら非表示
            if (realIndex >= _selectSeriesInfo.productList.Count || realIndex < 0)
            {
                // Indices outside the product list, including −1 from a failed lookup in
                // _ReloadBuildDeckInfo, hide the plate instead of filling it.
                go.SetActive(false);
                return;
            }

            go.SetActive(true);

            //初期化
            var plate = go.GetComponent<BuildDeckPlate>();
            // The delegate finds its target by method name, so renaming onPushBuyButton breaks the
            // buy button. The plate is bound as its single argument, so the handler knows which
            // product was pressed.
            EventDelegate eventDelegate = new EventDelegate(this, "onPushBuyButton");
            eventDelegate.parameters[0].value = plate;
            plate.SetData(_selectSeriesInfo.productList[realIndex], eventDelegate, () => {
                // Tapping the deck image opens the detail dialog for this plate, while the buy
                // button goes through the delegate above.
                _onTapBuildDeckImage(plate);
            });
        }

        void _onTapBuildDeckImage(BuildDeckPlate plate)
        {
            //既に開いていたら無視
            if (_dialogProductDetail != null) return;

            // Creates the product detail dialog on the my-page layer, with the depth and sorting
            // order constants, so it appears above the page.
            _dialogProductDetail = UIManager.GetInstance().CreateDialogClose(false);
            _dialogProductDetail.SetSize(DialogBase.Size.M);
            _dialogProductDetail.SetTitleLabel(Wizard.Data.SystemText.Get("Dia_BuyBuildDeck_003_Title"));
            _dialogProductDetail.SetButtonLayout(DialogBase.ButtonLayout.CloseBtn);
            _dialogProductDetail.gameObject.layer = LayerMask.NameToLayer(LAYER_DIALOG_PRODUCT_DETAIL);
            _dialogProductDetail.SetBackViewLayer(LayerMask.NameToLayer(LAYER_DIALOG_PRODUCT_DETAIL));
            _dialogProductDetail.SetDepthAndSortingOrder(DEPTH_DIALOG_PRODUCT_DETAIL, SORTODER_DIALOG_PRODUCT_DETAIL);

            //内容の作成
            var buildDeckDetail = Instantiate(_prefabDialogBuildDeckDetail).GetComponent<BuildDeckDetailWindow>();
            _dialogProductDetail.SetObj(buildDeckDetail.gameObject);
            // The detail window receives the shared card list so cards in the deck can be browsed
            // from the dialog.
            buildDeckDetail.SetSingleData(_uiCardListClass, plate.ProductInfo);

            //Closeするとき
            _dialogProductDetail.OnClose = buildDeckDetail.OnCloseWindow;
        }


        /// ビルドデッキ購入ボタン押下
        void onPushBuyButton(BuildDeckPlate plate)
        {
            GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
            // Remembered so that after a purchase the reload can refresh this exact plate.
            _selectPlate = plate;

            // ビルドデッキ購入ダイアログを表示
            createBuildDeckSelectBuyMeansDialog(plate.ProductInfo);
        }

        // ビルドデッキ販売支払い手段ダイアログ
        private void createBuildDeckSelectBuyMeansDialog(BuildDeckProductInfo pInfo)
        {
            // Only one payment-method dialog is built at a time while this field is set.
            if (_dialogSelectBuyMeans != null) return;

            _dialogSelectBuyMeans = _createBaseDialogForSelectBuyMeans(pInfo.saleInfo);

            // ダイアログの表示内容を作成
            BuildDeckSelectBuyMeansDialog selectBuyMeansCont = Object.Instantiate(_prefabDialogSelectBuyMeans).GetComponent<BuildDeckSelectBuyMeansDialog>();
            _dialogSelectBuyMeans.SetObj(selectBuyMeansCont.gameObject);

            // Both stay null for free products, so the dialog content gets no currency purchase
            // actions in that case.
            System.Action buyByCrystal = null;
            System.Action buyByRupy = null;

            //無料の場合
            if (pInfo.saleInfo.isFree)
            {
                // A free product skips the confirm dialog: the single OK button sends the buy
                // request with the free sales type.
                _dialogSelectBuyMeans.SetButtonLayout(DialogBase.ButtonLayout.OkBtn);
                _dialogSelectBuyMeans.SetButtonText(Wizard.Data.SystemText.Get("Shop_0082"));
                _dialogSelectBuyMeans.onPushButton1 = () =>
                {
                    // 購入実行
                    _purchaseProductInfo = pInfo;
                    UIManager.GetInstance().createInSceneCenterLoading();
                    StartBuyBuildDeck(ShopCommonUtility.SalesType.free, pInfo.product_id);
                };
            }
            //無料でないなら通貨でボタンをつける
            else
            {
                // Paid products use no default buttons; the dialog content offers crystal and rupy
                // choices, and each opens its own confirm dialog.
                _dialogSelectBuyMeans.SetButtonLayout(DialogBase.ButtonLayout.NONE);

                //クリスタルで買う
                buyByCrystal = () =>
                {
                    _createPurchaseConfirmDialog(pInfo.saleInfo, ShopCommonUtility.SalesType.crystal, () =>
                    {
                        // 購入実行
                        _purchaseProductInfo = pInfo;
                        // The product is stored just before the request so onSuccessPurchase knows
                        // what was bought.
                        StartBuyBuildDeck(ShopCommonUtility.SalesType.crystal, pInfo.product_id);
                    });
                };

                //ルピーで買う
                buyByRupy = () =>
                {
                    _createPurchaseConfirmDialog(pInfo.saleInfo, ShopCommonUtility.SalesType.rupy, () =>
                    {
                        // 購入実行
                        _purchaseProductInfo = pInfo;
                        StartBuyBuildDeck(ShopCommonUtility.SalesType.rupy, pInfo.product_id);
                    });
                };

            }

            selectBuyMeansCont.Init(pInfo.saleInfo, _dialogSelectBuyMeans, buyByCrystal, buyByRupy);
        }

        // 購入手段選択画面のベースにするダイアログを法買う
        private DialogBase _createBaseDialogForSelectBuyMeans(ShopCommonSaleInfo info)
        {
            DialogBase dialog = UIManager.GetInstance().CreateDialogClose(false);
            dialog.SetSize(DialogBase.Size.M);
            dialog.SetTitleLabel(Wizard.Data.SystemText.Get("Dia_BuyBuildDeck_001_Title"));
            // Clears the dialog's return message settings, passing null and empty strings for
            // every field.
            dialog.SetReturnMsg(null, string.Empty, string.Empty, string.Empty, string.Empty);
            return dialog;
        }

        // 購入用ダイアログ生成
        private void _createPurchaseConfirmDialog(ShopCommonSaleInfo info, ShopCommonUtility.SalesType costType, System.Action buyApiFunc)
        {
            // Ignored while a confirm dialog is still referenced.
            if (_dialogPurchaseConfirm != null) return;

            // The cost check runs the callback on shortage; it opens the shortage popup unless one
            // is already referenced.
            bool isHaveEnoughCost = ShopCommonUtility.IsHaveEnoughCost(info, costType, () =>
            {
                if (_dialogCrystalShortage == null)
                {
                    // 購入エラーダイアログ生成
                    _dialogCrystalShortage = ShopCommonUtility.CreateCrystalShortagePopup();
                }
            });

            if (isHaveEnoughCost)
            {
                // The confirm popup runs buyApiFunc on confirmation and is created only when the
                // player can pay.
                _dialogPurchaseConfirm = ShopCommonUtility.CreatePurchaseConfirmPopup(info, costType, _prefabDialogPurchaseConfirm, buyApiFunc); ;
                _dialogPurchaseConfirm.SetTitleLabel(Wizard.Data.SystemText.Get("Dia_BuyBuildDeck_002_Title"));
            }
        }

        void _OnFailurePurchase(NetworkTask.ResultCode code)
        {
            // A failed connection only releases the purchase lock and the indicator; nothing is
            // reloaded.
            _isBuyConnect = false;
            UIManager.GetInstance().closeInSceneCenterLoading();
        }

        void _OnResultCodeError(int code)
        {
            _isBuyConnect = false;
            UIManager.GetInstance().closeInSceneCenterLoading();
            // A server result-code error reloads sale info so the page matches the server state.
            _ReloadBuildDeckInfo();
        }

        // 指定したBuildDeckの購入処理実行
        void onSuccessPurchase(NetworkTask.ResultCode error)
        {
            // The lock is released before anything else so later purchases are possible.
            _isBuyConnect = false;

            if (_purchaseProductInfo != null)
            {
                // 最後に購入したデッキのシリーズIDを保存
                PlayerPrefsWrapper.SetValue(PlayerPrefsWrapper.LAST_PURCHASE_DECK_SERIES_ID, _selectSeriesInfo._seriesId);

                // 購入後ダイアログを表示
                DialogBase dialog = UIManager.GetInstance().CreateDialogClose(false);
                // Line breaks are removed from the product name before it is inserted into the
                // message.
                var body = Wizard.Data.SystemText.Get("Shop_0124", _purchaseProductInfo.saleInfo.name.Replace("\n", string.Empty));
                dialog.SetText(body, false);
                dialog.SetTitleLabel(Wizard.Data.SystemText.Get("Dia_BuyBuildDeck_004_Title"));
                dialog.SetButtonLayout(DialogBase.ButtonLayout.BlueBtn_CancelBtn);
                dialog.SetButtonText(Wizard.Data.SystemText.Get("Dia_BuyBuildDeck_001_Button"));
                _purchaseDeckCode = _purchaseProductInfo.deck_code;
                _purchaseDeckName = _purchaseProductInfo.saleInfo.name;
                // Confirming first asks the server whether an empty deck slot exists;
                // OnSuccessDeckListCheck continues from there.
                dialog.onPushButton1 = () =>
                {
                    var task = new EmptyDeckInfoTask();
                    task.SetParameter();
                    StartCoroutine(Toolbox.NetworkManager.Connect(task, OnSuccessDeckListCheck));
                };
            }

            // ビルドデッキ情報更新
            _ReloadBuildDeckInfo();
        }

        private void OnSuccessDeckListCheck(NetworkTask.ResultCode errorcode)
        {
            // With a free slot, the purchased deck's contents are fetched by code. Errors are
            // handled by the shared deck-code error handler instead of the default popups.
            if (Wizard.Data.EmptyDeckInfo.CanDeckCreate)
            {
                var getDeck = new GetDeckDataFromCodeTask();
                getDeck.SetParameter(_purchaseDeckCode);
                getDeck.SkipAllCuteResultCodeCheckErrorPopup();
                StartCoroutine(Toolbox.NetworkManager.Connect(getDeck,
                        OnSuccessDeckCodeInfo,
                        null,
                        ShopCommonUtility.OnResultCodeErrorDeckCodeInfo,
                        false));
            }
            else
            {
                // With no free slot, an explanation dialog is shown whose button goes to the deck
                // list.
                DialogBase limitDialog = UIManager.GetInstance().CreateDialogClose(false);
                limitDialog.SetText(Wizard.Data.SystemText.Get("Dia_BuyBuildDeck_005_Body"), false);
                limitDialog.SetTitleLabel(Wizard.Data.SystemText.Get("Dia_BuyBuildDeck_005_Title"));
                limitDialog.SetButtonLayout(DialogBase.ButtonLayout.OkBtn);
                limitDialog.SetButtonText(Wizard.Data.SystemText.Get("Dia_BuyBuildDeck_005_Button"));
                limitDialog.onPushButton1 = () =>
                {
                    UIManager.ChangeViewSceneParam param = new UIManager.ChangeViewSceneParam();
                    param.IsUpdateFooterMenuTexture = true;
                    UIManager.GetInstance().ChangeViewScene(UIManager.ViewScene.DeckList, param);
                };
            }
        }
        /// <summary>
        /// Builds an editor deck from the deck-code response: class and card IDs come from the
        /// server data, and the deck is marked complete and available.
        /// </summary>
        private void OnSuccessDeckCodeInfo(NetworkTask.ResultCode errorcode)
        {
            DeckData deckData = new DeckData();
            deckData.SetDeckClassID(Wizard.Data.DeckDataFromDeckCode.clan_id);
            deckData.SetDeckSleeveID(3000011);
            deckData.SetDeckIsComplete(true);
            deckData.SetDeckIsAvailable(true);
            deckData.SetCardIdList(Wizard.Data.DeckDataFromDeckCode.card_ids.ToList());

            // The editor reads these static fields when its scene opens, so they must be set
            // before ChangeViewScene. The new deck goes into the empty slot reported earlier,
            // under the purchased product's name.
            DeckCardEditUI.CurrentDeckId = Wizard.Data.EmptyDeckInfo.EmptyDeckID;
            DeckCardEditUI.CurrentDeckName = _purchaseDeckName;
            DeckCardEditUI.CopySrcDeckData = deckData;
            DeckCardEditUI.CurrentClassType = (CardBasePrm.ClanType)deckData.GetDeckClassID();
            DeckCardEditUI.IsCreatedByBuilder = true;
            DeckCardEditUI.IsCreateAuto = false;

            UIManager.GetInstance().ChangeViewScene(UIManager.ViewScene.DeckCardEdit);
        }

        // 購入後のビルドデッキ情報による再構築
        void _ReloadBuildDeckInfo()
        {
            // 通貨の表示を購入後に更新
            MyPageUINew.GetInstance().UpdateCrystalCount();
            // Currency displays are refreshed before the new sale info arrives.
            MyPageUINew.GetInstance().UpdateRupyCount();

            // The callback closes the indicator left open by the purchase flow, then tries to keep
            // the current series selected.
            StartGetBuildDeckInfo((NetworkTask.ResultCode e) => {
                UIManager.GetInstance().closeInSceneCenterLoading();
                // 今開いているシリーズIDを見つけてリセットする
                for (int i = 0; i < Wizard.Data.BuildDeckPurchaseInfo.seriesList.Count; i++)
                {
                    // Matching uses the series ID rather than the index, because the reloaded
                    // series list may be ordered differently.
                    if (Wizard.Data.BuildDeckPurchaseInfo.seriesList[i]._seriesId == _selectSeriesInfo._seriesId)
                    {
                        // 購入したデッキが同じシリーズならば、同じシリーズを選択しなおす
                        if (_selectPlate.ProductInfo.product_id == _purchaseProductInfo.product_id)
                        {
                            // If the pressed plate still holds the purchased product, only that
                            // plate is refilled from the new data. Its product is looked up by ID,
                            // and an index of −1 hides the plate.
                            _selectSeriesInfo = Wizard.Data.BuildDeckPurchaseInfo.seriesList[i];
                            var index = _selectSeriesInfo.productList.FindIndex(p => p.product_id == _selectPlate.ProductInfo.product_id);
                            _OnInitializeItem(_selectPlate.gameObject, 0, index);
                        }
                        else
                        {
                            // Otherwise the whole series is reselected, which counts as a cache
                            // hit if its thumbnails are still cached.
                            onSelectSeries(i);
                        }
                        _purchaseProductInfo = null;
                        _selectPlate = null;
                        // Purchase state is cleared on both paths so a later reload does not reuse
                        // it.
                        return;
                    }
                }

                //見つからなければ1個目をロード
                StartCoroutine(
                    _drumrollManager.CreateDrumrollScroll_Coroutine(_drumrollSeriesImageList,
                                                                    DEFAULT_INDEX,
                                                                    (index) => { onSelectSeries(index); },
                                                                    () => { onSelectSeries(DEFAULT_INDEX); })
                    );
                // When the selected series is gone, the drum-roll is rebuilt at index 0 from the
                // images already loaded, and the first series is selected when it finishes.
                _purchaseProductInfo = null;
                _selectPlate = null;
            });
        }
    }
}
