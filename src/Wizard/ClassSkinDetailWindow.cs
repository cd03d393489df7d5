/*
 * Fills a skin detail window in one of two modes. SetSingleData shows one skin: its name coloured
 * by class, the class icon, a thumbnail, the voice actor label with a sample button, its contents
 * list, and a wrapped description with one line ornament per line break. SetMultiData shows a
 * series: a banner, the series reward list, then one row per product with its own contents list.
 * Both modes stack content downward through _nextPosY, which each list lowers by its row count
 * times the grid cell height plus 30. Both finish by resetting the scroll view so it fits the new
 * content.
 */
using Cute;
using System;
using System.Collections.Generic;
using UnityEngine;
using Wizard.Scripts.Network.Data.TaskData.SkinPurchase;

namespace Wizard
{
    public class ClassSkinDetailWindow : MonoBehaviour
    {
        /// <summary>
        /// Label slots in a supply row; _AddSupplyList writes the two names returned by
        /// GetRewardNames into slots 0 and 1.
        /// </summary>
        private const Int32 SUPPLY_TYPE_LABEL_INDEX = 0;

        private const Int32 SUPPLY_NAME_LABEL_INDEX = 1;

        [SerializeField]
        private UILabel _labelSingleProductName;

        [SerializeField]
        private UILabel _labelMultiProductName;

        [SerializeField]
        private UISprite _spriteClassColorIcon;

        [SerializeField]
        private UITexture _texSingleProductImg;

        [SerializeField]
        private UITexture _texMultiProductImg;

        [SerializeField]
        private GameObject _singleDetailObjs;

        [SerializeField]
        private GameObject _multiDetailObjs;

        [SerializeField]
        private UILabel _labelCV;

        [SerializeField]
        private UIButton _buttonVoice;

        [SerializeField]
        private UIScrollView _scrollView;

        [SerializeField]
        private GameObject _productTemplate;

        [SerializeField]
        private GameObject _SupplyTemplate;

        [SerializeField]
        private UIGrid _gridSingleSupplyList;

        [SerializeField]
        private UIGrid _gridRewardSupplyList;

        [SerializeField]
        private UILabel _labelDescription;

        [SerializeField]
        private UIGrid _gridDescriptionLines;

        [SerializeField]
        private GameObject _lineTemplate;

        /// <summary>
        /// Running y offset for the next block. It starts at a grid's local y and decreases as each
        /// list and row is laid out.
        /// </summary>
        private Single _nextPosY;

        public ClassSkinDetailWindow()
        {
        }

        public void SetMultiData(SkinSeriesPurchaseInfo seriesInfo)
        {
            this._texSingleProductImg.gameObject.SetActive(false);
            this._texMultiProductImg.gameObject.SetActive(true);
            this._singleDetailObjs.SetActive(false);
            this._multiDetailObjs.SetActive(true);
            this._labelSingleProductName.gameObject.SetActive(false);
            this._labelMultiProductName.gameObject.SetActive(true);
            this._labelMultiProductName.text = seriesInfo.saleInfo.name;
            this._texMultiProductImg.mainTexture = Toolbox.ResourcesManager.LoadObject<Texture>(Toolbox.ResourcesManager.GetAssetTypePath(seriesInfo.saleInfo.path, Cute.ResourcesManager.AssetLoadPathType.ShopClassSkin, true), true, false);
            this._nextPosY = this._gridRewardSupplyList.transform.localPosition.y;
            // The template stays hidden so only its clones, which _AddSupplyList activates, are
            // visible.
            this._SupplyTemplate.gameObject.SetActive(false);
            if (seriesInfo.rewardTypeList.Count > 0)
            {
                this._AddSupplyList(this._gridRewardSupplyList, seriesInfo.rewardTypeList, seriesInfo.rewardDetailIdList, seriesInfo.rewardNumList);
                // For example, 3 rewards with a 40-unit cell height lower the next block by
                // 3*40+30 = 150.
                this._nextPosY = this._nextPosY - (seriesInfo.rewardTypeList.Count * this._gridRewardSupplyList.cellHeight + 30f);
            }
            this._SetMultiSupplyList(seriesInfo);
            this._scrollView.ResetPosition();
        }

        private void _SetMultiSupplyList(SkinSeriesPurchaseInfo info)
        {
            var skinSeriesPurchaseInfo = info;
            // A series counts as completed only when is_completed is set and its reward status is
            // anything other than not_got.
            var isCompleted = skinSeriesPurchaseInfo.is_completed && skinSeriesPurchaseInfo._rewardStatus != SkinSeriesPurchaseInfo.RewardStatus.not_got;

            for (Int32 i = 0; i < info.productList.Count; i++)
            {
                // Already purchased products are left out until the series counts as completed;
                // after that, every product is listed.
                if (info.productList[i].is_purchased && !isCompleted) 
                    continue;

                GameObject productRow = NGUITools.AddChild(this._multiDetailObjs.gameObject, this._productTemplate);
                // Each row sits at the current offset. Its own contents list then lowers the
                // offset through _SetSkinSupplyList, and the row adds a further 30 below that.
                productRow.transform.localPosition = (Vector3.up * this._nextPosY);
                NguiObjs rowParts = productRow.GetComponent<NguiObjs>();
                // Row label 0 takes the product name in its class colour and sprite 0 takes the
                // class icon; obj 0 must carry the UIGrid that holds the contents list.
                ClassCharacterMasterData charaPrm = GameMgr.GetIns().GetDataMgrIns().GetCharaPrmBySkinId(info.productList[i].leader_skin_id);
                rowParts.labels[0].text = info.productList[i].saleInfo.name;
                ClassCharaPrm.SetClassLabelSetting(rowParts.labels[0], charaPrm.class_color);
                rowParts.sprites[0].spriteName = ClassCharaPrm.GetIconSpriteName(charaPrm.clan);
                this._SetSkinSupplyList(info.productList[i], rowParts.objs[0].GetComponent<UIGrid>());
                this._nextPosY = this._nextPosY - 30f;
            }
            // The template is hidden only after cloning, so the clones keep the active state it
            // had when they were instantiated.
            this._productTemplate.SetActive(false);
        }

        public void SetSingleData(SkinProductInfo productInfo)
        {
            this._texSingleProductImg.gameObject.SetActive(true);
            this._texMultiProductImg.gameObject.SetActive(false);
            this._singleDetailObjs.SetActive(true);
            this._multiDetailObjs.SetActive(false);
            this._labelSingleProductName.gameObject.SetActive(true);
            this._labelMultiProductName.gameObject.SetActive(false);
            ClassCharacterMasterData charaPrm = GameMgr.GetIns().GetDataMgrIns().GetCharaPrmBySkinId(productInfo.leader_skin_id);
            this._labelSingleProductName.text = productInfo.saleInfo.name;
            ClassCharaPrm.SetClassLabelSetting(this._labelSingleProductName, charaPrm.class_color);
            this._spriteClassColorIcon.spriteName = ClassCharaPrm.GetIconSpriteName(charaPrm.clan);
            this._texSingleProductImg.mainTexture = Toolbox.ResourcesManager.LoadObject<Texture>(Toolbox.ResourcesManager.GetAssetTypePath(productInfo.saleInfo.path, Cute.ResourcesManager.AssetLoadPathType.ClassCharaSkinThumbnail, true), true, false);
            this._labelCV.text = productInfo.cv_name;
            this._buttonVoice.onClick.Clear();
            // The voice sample plays only when the skin id has an entry in the emotion dictionary;
            // otherwise the click does nothing.
            this._buttonVoice.onClick.Add(new EventDelegate(() => {
                if (Data.Master._emotionDic.ContainsKey(productInfo.leader_skin_id))
                {
                    List<String> stringLists = Toolbox.ResourcesManager.CardListAssetPathList;
                    GameMgr.GetIns().GetSoundMgrIns().PlayVoice(ClassCharaPrm.EmotionType.LEADER_SELECT, productInfo.leader_skin_id, stringLists);
                }
            }));
            this._SupplyTemplate.gameObject.SetActive(false);
            // The offset starts at the contents grid and ends below its list, and the description
            // label is moved to that point.
            this._nextPosY = this._gridSingleSupplyList.transform.localPosition.y;
            this._SetSkinSupplyList(productInfo, this._gridSingleSupplyList);
            this._labelDescription.transform.localPosition = (Vector3.up * this._nextPosY);
            string str = String.Empty;
            // Wrap fits the description to the label and outputs the text with line breaks
            // inserted. Each break adds one line ornament, so text wrapped to three lines has two
            // breaks and gets two ornaments.
            this._labelDescription.Wrap(productInfo.description, out str);
            for (Int32 i = 0; i < str.Length; i++)
            {
                if (str[i] == '\n')
                {
                    NGUITools.AddChild(this._gridDescriptionLines.gameObject, this._lineTemplate);
                }
            }
            this._labelDescription.text = str;
            // Lays the added ornaments out in grid order.
            this._gridDescriptionLines.Reposition();
            this._scrollView.ResetPosition();
        }

        private void _SetSkinSupplyList(SkinProductInfo info, UIGrid _parentGrid)
        {
            this._AddSupplyList(_parentGrid, info.rewardTypeList, info.rewardDetailIdList, info.rewardNumList);
            // The offset drops by the rows added plus 30, the same rule the series reward list
            // uses.
            this._nextPosY = this._nextPosY - (info.rewardTypeList.Count * _parentGrid.cellHeight + 30f);
        }

        private void _AddSupplyList(UIGrid _parentGrid, List<Int32> typeList, List<Int32> detailIdList, List<Int32> numList)
        {
            String head = null;
            String body = null;
            // The type, detail id and count lists are read by the same index, so detailIdList and
            // numList need at least as many items as typeList.
            for (Int32 i = 0; i < typeList.Count; i++)
            {
                GameObject row = NGUITools.AddChild(_parentGrid.gameObject, this._SupplyTemplate);
                row.SetActive(true);
                UILabel[] labels = row.GetComponent<NguiObjs>().labels;
                ShopCommonUtility.GetRewardNames(typeList[i], detailIdList[i], numList[i], out head, out body);
                labels[0].text = head;
                labels[1].text = body;
            }
            // The grid is repositioned once, after all rows have been added.
            _parentGrid.Reposition();
        }
    }
}
