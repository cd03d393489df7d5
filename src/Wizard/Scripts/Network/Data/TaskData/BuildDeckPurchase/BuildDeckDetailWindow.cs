/*
 * Fills a build-deck product detail window from a BuildDeckProductInfo: the name with class
 * colouring and icon, the thumbnail, the deck code, a grid of supplied rewards, and a wrapped card
 * description with one line object per line break. SetSingleData also primes the shared card list
 * with the class, the deck name and a 40-card maximum. The cards themselves are fetched when the
 * card list button is first used: the deck is requested by code, its card assets are loaded and
 * the sorted ids are added. OnCloseWindow clears the card list and releases those assets.
 */
using Toolbox = Cute.Toolbox;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using Cute;
using Wizard;
using static Wizard.Data;
using Wizard.Scripts.Network.Data.TaskData.Shop;

namespace Wizard.Scripts.Network.Data.TaskData.BuildDeckPurchase
{
    public class BuildDeckDetailWindow : MonoBehaviour
    {
        /// <summary>
        /// Label indices inside each supply row's NguiObjs.
        /// </summary>
        const int SUPPLY_TYPE_LABEL_INDEX = 0;
        const int SUPPLY_NAME_LABEL_INDEX = 1;

        /// <summary>
        /// Panel depth for the copy confirmation dialog, so it shows above this window.
        /// </summary>
        const int DEPTH_COPY_CONFIRM_DIALOG = 20;

        #region アサイン変数
        [SerializeField]
        private UILabel _labelProductName;
        [SerializeField]
        private UISprite _spriteClassColorIcon;
        [SerializeField]
        private UITexture _texProductImg;
        [SerializeField]
        private UILabel _labelDeckCode;        
        [SerializeField]
        private GameObject _detailObjs;        
        //ScrollViewのオブジェクト
        [SerializeField]
        private UIScrollView _scrollView;
        //セットを追加するTemplateのテキスト
        [SerializeField]
        private GameObject _SupplyTemplate;
        //セットを追加するGrid
        [SerializeField]
        private UIGrid _gridSupplyList;
        //「バトルアイテム」表記
        [SerializeField]
        private GameObject _labelSetHead;
        [SerializeField]
        private GameObject _topLineCardList;
        //各Gridオブジェクト親
        [SerializeField]
        private GameObject _parentDetailList;
        //era
        [SerializeField]
        private UILabel _labelDescription;
        [SerializeField]
        private UIGrid _gridDescriptionLines;
        [SerializeField]
        private GameObject _lineTemplate;
        #endregion

        /// <summary>
        /// Running y position: it starts at the supply grid's y, is lowered by the grid's height,
        /// and then places the detail list parent.
        /// </summary>
        private float _nextPosY;

        private BuildDeckProductInfo _productInfo;
        private UICardList _uiCardList;

        /// <summary>
        /// Asset paths loaded for the card list, released in OnCloseWindow.
        /// </summary>
        private List<string> _loadedCardList = new List<string>();

        /// <summary>
        /// Must run before any button handler, since they all read the stored product info and card
        /// list.
        /// </summary>
        public void SetSingleData(UICardList uiCardList, BuildDeckProductInfo productInfo)
        {
            _productInfo = productInfo;
            _uiCardList = uiCardList;

            //仕様変更があるかもしれないので くくっておく
            _texProductImg.gameObject.SetActive(true);
            _detailObjs.SetActive(true);
            _labelProductName.gameObject.SetActive(true);

            //リーダーIDからクラス情報の取得
            ClassCharacterMasterData leader = GameMgr.GetIns().GetDataMgrIns().GetCharaPrmByClassId(productInfo.leader_id, true);

            _labelProductName.text = productInfo.saleInfo.name;
            ClassCharaPrm.SetClassLabelSetting(_labelProductName, leader.class_color);

            _spriteClassColorIcon.spriteName = ClassCharaPrm.GetIconSpriteName(leader.clan);

            _uiCardList.SetClassName(ClassCharaPrm.GetNameText(leader.clan));
            _uiCardList.SetDeckName(productInfo.saleInfo.name);
            
            // The card list maximum is fixed at 40 for every product.
            _uiCardList.SetMaxCardNum(40);

            //サムネイル
            _texProductImg.mainTexture = ResourcesManager.LoadObject<Texture>(ResourcesManager.GetAssetTypePath(productInfo.saleInfo.path, ResourcesManager.AssetLoadPathType.ShopBuildDeckThumbnail, true), true);

            // The deck code is inserted into a localized text template.
            _labelDeckCode.text = SystemText.Get("Shop_0117", new string[] { productInfo.deck_code });

            /// 種別と報酬数量リスト /// --------------------------------------------------
            //Templateテキスト非表示
            _SupplyTemplate.gameObject.SetActive(false);

            _nextPosY = _gridSupplyList.transform.localPosition.y;

            //追加　SupplyとCard
            _SetSupplyList(productInfo, _gridSupplyList);
            /// -----------------------------------------------------------------------------

            //オブジェクトの親のポジション調整
            _parentDetailList.transform.localPosition = Vector3.up * _nextPosY;

            /// -----------------------------------------------------------------------------
            //Description文字列生成
            StringBuilder descBuilder = new StringBuilder();
            // Builds one localized line per card with its name and count, joined by newlines with
            // no trailing newline.
            for (int i = 0; i < productInfo.cardList.Count; i++)
            {
                string cardName = CardMaster.GetInstance().GetCardParameterFromId(productInfo.cardList[i]._cardId).CardName;
                descBuilder.Append(SystemText.Get("Shop_0121", new string[] { cardName, productInfo.cardList[i]._number.ToString() }));
                if (i != productInfo.cardList.Count - 1) {
                    descBuilder.Append("\n");
                }
            }

            //折り返し
            string wrappedText = string.Empty;
            // Wrap returns the text with line breaks added to fit the label; each newline then
            // gets one line object in the description grid, so n lines give n - 1 objects.
            _labelDescription.Wrap(descBuilder.ToString(), out wrappedText);

            //改行の数だけ改行のゲームオブジェクトを置く
            for (int i = 0; i < wrappedText.Length; ++i)
            {
                if (wrappedText[i] == '\n') NGUITools.AddChild(_gridDescriptionLines.gameObject, _lineTemplate);
            }

            _labelDescription.text = wrappedText;
            _gridDescriptionLines.Reposition();
            /// -----------------------------------------------------------------------------
            _scrollView.ResetPosition();
        }

        /// <summary>
        /// Clears the card list and releases the assets loaded by LoadCardAndShowUICardList; the
        /// release list is empty if the cards were never fetched.
        /// </summary>
        public void OnCloseWindow()
        {
            _uiCardList.RemoveData();
            ResourcesManager.RemoveAssetGroup(_loadedCardList);
        }

        #region ボタン操作
        /// <summary>
        /// Copies the deck code to the clipboard and shows a dialog quoting it, raised to
        /// DEPTH_COPY_CONFIRM_DIALOG.
        /// </summary>
        public void OnBtnCopyDeckCode()
        {
            GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
            NativePluginWrapper.SetStringToClipboard(_productInfo.deck_code);

            DialogBase _dialog = UIManager.GetInstance().CreateConfirmationDialog(SystemText.Get("Shop_0118", new string[] { _productInfo.deck_code }));

            _dialog.SetPanelDepth(DEPTH_COPY_CONFIRM_DIALOG);
        }

        //ERA支給カードの確認ボタン用
        public void OnBtnShowCardList()
        {
            GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);

            // A non-empty card list means the cards were already loaded, so it is shown without
            // another request.
            if (_uiCardList.getCardNum() > 0)
            {
                ShowUICardList();
            }
            else
            {
                //サーバーから
                UIManager.GetInstance().createInSceneCenterLoading(false, false, true);

                GetDeckDataFromCodeTask task = new GetDeckDataFromCodeTask();
                task.SetParameter(_productInfo.deck_code);
                // The built-in result-code popups are skipped, and failures go to the
                // ShopCommonUtility handler passed to Connect.
                task.SkipAllCuteResultCodeCheckErrorPopup();

                StartCoroutine( Toolbox.NetworkManager.Connect(task, OnSuccessDeckCodeInfo, null, ShopCommonUtility.OnResultCodeErrorDeckCodeInfo, false, false));
            }
        }
        #endregion

        /// <summary>
        /// Success callback; the result code is not used, because the fetched deck is read from
        /// Wizard.Data.DeckDataFromDeckCode.
        /// </summary>
        private void OnSuccessDeckCodeInfo(NetworkTask.ResultCode errorcode)
        {
            StartCoroutine(LoadCardAndShowUICardList());
        }

        private IEnumerator LoadCardAndShowUICardList()
        {
            // Loads the assets the card list needs for the fetched ids and records them for
            // release. It then sorts the ids the way the card manager does, adds each as a scroll
            // item, waits a frame, shows the list and closes the loading indicator.
            List<int> cardIdList = Wizard.Data.DeckDataFromDeckCode.card_ids.ToList();
            List<string> assetList = _uiCardList.GetLoadFileList(cardIdList);
            yield return StartCoroutine(ResourcesManager.LoadAssetGroupAsync(assetList, null, true));
            _loadedCardList.AddRange(assetList);

            //UI側と情報を揃える
            List<int> sortedList = UIManager.GetInstance().getUIBase_CardManager().SortIDList(cardIdList);

            for (int i = 0; i < sortedList.Count; ++i)
            {
                _uiCardList.addScrollItem(sortedList[i]);
            }

            yield return null;

            ShowUICardList();
            UIManager.GetInstance().closeInSceneCenterLoading(true);
        }

        private void ShowUICardList()
        {
            //カードプレビューON
            _uiCardList.SetActive(true);
            _uiCardList.ResetScroll();
        }

        /// <summary>
        /// With no reward types, the header and top line are hidden and _nextPosY is unchanged;
        /// otherwise rows are added and _nextPosY drops by the row count times the cell height plus
        /// 30, e.g. 3 rows of 60 give 210.
        /// </summary>
        private void _SetSupplyList(BuildDeckProductInfo info, UIGrid _parentGrid)
        {
            //カード, ルーン, シンボルが無い
            if (info.rewardTypeList.Count <= 0)
            {
                _labelSetHead.SetActive(false);
                _topLineCardList.SetActive(false);
            }
            else
            {
                _labelSetHead.SetActive(true);
                _topLineCardList.SetActive(true);

                _AddSupplyList(_parentGrid, info.rewardTypeList, info.rewardDetailIdList, info.rewardNumList);
                _nextPosY -= info.rewardTypeList.Count * _parentGrid.cellHeight + 30.0f;
            }
        }

        /// <summary>
        /// The three lists are read in parallel by index, so the detail and number lists must be at
        /// least as long as the type list; each entry becomes an active copy of the template
        /// showing the reward's heading and name.
        /// </summary>
        private void _AddSupplyList(UIGrid _parentGrid, List<int> typeList, List<int> detailIdList, List<int> numList)
        {
            string head = null;
            string body = null;

            for (int i = 0; i < typeList.Count; ++i)
            {
                var _childObj = NGUITools.AddChild(_parentGrid.gameObject, _SupplyTemplate);
                _childObj.SetActive(true);

                UILabel[] targetLabel = _childObj.GetComponent<NguiObjs>().labels;

                ShopCommonUtility.GetRewardNames(typeList[i], detailIdList[i], numList[i], out head, out body);
                targetLabel[SUPPLY_TYPE_LABEL_INDEX].text = head;
                targetLabel[SUPPLY_NAME_LABEL_INDEX].text = body;
            }

            _parentGrid.Reposition();
        }
    }
}
