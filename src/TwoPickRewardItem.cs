/*
 * Shows one reward: its name, a count line whose text template depends on the item type, and an
 * image. Ticket rewards use a texture loaded from the item's thumbnail path, and all other items
 * use the thumbnail as a sprite name. The unused image is cleared so that only one shows.
 */
using UnityEngine;

using Wizard;
using Wizard.Scripts.Network.Data.TaskData.Arena;

public class TwoPickRewardItem : MonoBehaviour {

    [SerializeField]
    private UISprite ItemImageSprite;
    [SerializeField]
    private UITexture ItemImageTexture;

    [SerializeField]
    private UILabel ItemName;
    [SerializeField]
    private UILabel ItemNum;

    public void SetData(Wizard.Scripts.Network.Data.TaskData.Arena.Reward in_RewardData)
    {
        ItemName.text = in_RewardData.item.name;
        switch (in_RewardData.item.id)
        {
            case Item.Id.Ticket:
            case Item.Id.Card:
                // Tickets and cards share one template, rupies have their own, and every other
                // item type uses the default.
                ItemNum.text = Wizard.Data.SystemText.Get("Arena_0039", new string[] { in_RewardData.num.ToString() });
                break;
            case Item.Id.Rupy:
                ItemNum.text = Wizard.Data.SystemText.Get("Arena_0041", new string[] { in_RewardData.num.ToString() });
                break;
            default:
                ItemNum.text = Wizard.Data.SystemText.Get("Arena_0040", new string[] { in_RewardData.num.ToString() });
                break;
        }

        if (in_RewardData.item.id == Item.Id.Ticket)
        {
            // TwoPickIn.LoadRewardFile loads ticket thumbnails before the reward dialog opens.
            string path = Cute.Toolbox.ResourcesManager.GetAssetTypePath(in_RewardData.item.thumbnail, Cute.ResourcesManager.AssetLoadPathType.Item, true);
            ItemImageTexture.mainTexture = Cute.Toolbox.ResourcesManager.LoadObject<Texture>(path, true);
            ItemImageSprite.spriteName = null;
        }
        else
        {
            ItemImageSprite.spriteName = in_RewardData.item.thumbnail;
            ItemImageTexture.mainTexture = null;
        }
    }
}
