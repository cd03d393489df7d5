/*
 * Fills a sleeve product detail window. The product name, with line breaks removed, goes into the
 * description. Each texture slot shows one sleeve's name and texture from master data, or is
 * hidden when the product has fewer sleeves. The grid is then set to fit all of the product's
 * sleeves on one line and re-laid out.
 */
using UnityEngine;
using Cute;
using Wizard.Scripts.Network.Data.TaskData.SleevePurchase;

namespace Wizard
{
    public class CardSleeveDetailWindow : MonoBehaviour
    {
        [SerializeField]
        UITexture[] _uiSleeveTextureList;
        [SerializeField]
        UILabel[] _labelSleeveTitleList;
        [SerializeField]
        UILabel _labelDescription;
        [SerializeField]
        UIGrid _sleeveTextureGrid;
        
        public void SetData(SleeveProductInfo productInfo)
        {
            var text = Data.SystemText;

            _labelDescription.text = text.Get("Shop_0102", productInfo.name.Replace("\n", string.Empty));

            // Loops over the texture slots, so the title label array must be at least as long. An
            // id missing from SleeveIdDic makes the dictionary lookup throw.
            for (int i = 0; i < _uiSleeveTextureList.Length; i++)
            {
                if (i < productInfo.sleeveIdList.Count)
                {
                    _labelSleeveTitleList[i].enabled = true;
                    _labelSleeveTitleList[i].text = Data.Master.SleeveIdDic[productInfo.sleeveIdList[i]].sleeve_name;
                            
                    _uiSleeveTextureList[i].enabled = true;
                    _uiSleeveTextureList[i].mainTexture =
                            Cute.Toolbox.ResourcesManager.LoadObject<Texture>(
                                Cute.Toolbox.ResourcesManager.GetAssetTypePath(Data.Master.SleeveIdDic[productInfo.sleeveIdList[i]].sleeve_path,
                                    ResourcesManager.AssetLoadPathType.SleeveTexture));
                }
                else
                {
                    _labelSleeveTitleList[i].enabled = false;
                    _uiSleeveTextureList[i].enabled = false;
                }
            }

            _sleeveTextureGrid.maxPerLine = productInfo.sleeveIdList.Count;
            _sleeveTextureGrid.Reposition();
        }
    }
}
