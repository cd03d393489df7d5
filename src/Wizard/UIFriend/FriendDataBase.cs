/*
 * Displays a player's emblem, degree, rank and optional country icons together with their name on
 * NGUI widgets. SetPlayerData stores the player and a shared list of already-loaded asset paths,
 * then starts SetPlayerImage. That coroutine clears the textures and checks the list once per
 * frame until every needed path appears in it, then loads the textures. If SetPlayerData is called
 * again for a different viewer, the earlier coroutine stops on its next check.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Wizard.UIFriend
{
    public class FriendDataBase : UIBase
    {
        [SerializeField]
        protected Friend.LabelInfo[] StaticTextLabel;
        [SerializeField]
        protected UITexture EmblemTex;
        [SerializeField]
        protected UITexture DegreeTex;
        [SerializeField]
        protected UITexture RankTex;
        [SerializeField]
        protected UITexture CountryTex;
        [SerializeField]
        protected UILabel FriendName;

        /// <summary>
        /// The player currently shown; the coroutine compares its ViewerId with the one it started
        /// with to tell whether it has been superseded.
        /// </summary>
        protected Friend.PlayerData PlayerData;
        /// <summary>
        /// Paths of assets whose loading has finished, held by reference, so entries the caller
        /// appends later are seen by the waiting loop.
        /// </summary>
        protected List<string> LoadFileList;

        public virtual void SetPlayerData(Friend.PlayerData in_PlayerData, List<string> in_LoadList)
        {
            PlayerData = in_PlayerData;
            LoadFileList = in_LoadList;
            // The coroutine runs across frames, so the name below is set before any icon appears.
            StartCoroutine(SetPlayerImage(in_PlayerData));
            FriendName.text = PlayerData.Name;
            SystemText _system_text = Data.SystemText;
        }

        // プレイヤー画像セット
        protected IEnumerator SetPlayerImage(Friend.PlayerData in_PlayerData)
        {
            // Cleared first so the previous player's icons are not left showing while the new ones
            // are awaited.
            EmblemTex.mainTexture = null;
            DegreeTex.mainTexture = null;
            RankTex.mainTexture = null;
            CountryTex.mainTexture = null;

            string CountryFileName = null;

            string EmblemFileName = Cute.Toolbox.ResourcesManager.GetAssetTypePath(in_PlayerData.EmblemId.ToString(), Cute.ResourcesManager.AssetLoadPathType.Emblem_64_64);
            string DegreeFileName = Cute.Toolbox.ResourcesManager.GetAssetTypePath(in_PlayerData.DegreeId.ToString(), Cute.ResourcesManager.AssetLoadPathType.Degree_256_64);
            // Rank is padded to two digits, so rank 5 gives "05".
            string RankFileName = Cute.Toolbox.ResourcesManager.GetAssetTypePath(in_PlayerData.Rank.ToString("00"), Cute.ResourcesManager.AssetLoadPathType.RankIcon_64_64);


            // Country is optional; CountryFileName stays null when it is empty.
            if (!string.IsNullOrEmpty(in_PlayerData.Country))
            {
                CountryFileName = Cute.Toolbox.ResourcesManager.GetAssetTypePath(in_PlayerData.Country, Cute.ResourcesManager.AssetLoadPathType.Country_32_16);
            }


            while (true)
            {
                // A newer SetPlayerData call for another viewer ends this wait, so stale icons
                // never overwrite the new player's.
                if (PlayerData.ViewerId != in_PlayerData.ViewerId)
                    yield break;

                // All three icons must be loaded, plus the country icon when a country is set;
                // otherwise the check is repeated next frame, with no time limit.
                if (LoadFileList.Contains(EmblemFileName) && LoadFileList.Contains(DegreeFileName) && LoadFileList.Contains(RankFileName))
                {
                     if (string.IsNullOrEmpty(in_PlayerData.Country))
                        break;
                     if (LoadFileList.Contains(CountryFileName))
                        break;
                }

                yield return null;
            }
            // The paths are rebuilt with the extra true argument before loading; the wait above
            // matches the form without it, which is the form FriendTask records.
            EmblemFileName = Cute.Toolbox.ResourcesManager.GetAssetTypePath(in_PlayerData.EmblemId.ToString(), Cute.ResourcesManager.AssetLoadPathType.Emblem_64_64, true);
            DegreeFileName = Cute.Toolbox.ResourcesManager.GetAssetTypePath(in_PlayerData.DegreeId.ToString(), Cute.ResourcesManager.AssetLoadPathType.Degree_256_64, true);
            RankFileName = Cute.Toolbox.ResourcesManager.GetAssetTypePath(in_PlayerData.Rank.ToString("00"), Cute.ResourcesManager.AssetLoadPathType.RankIcon_64_64, true);
            if (!string.IsNullOrEmpty(in_PlayerData.Country))
            {
                CountryFileName = Cute.Toolbox.ResourcesManager.GetAssetTypePath(in_PlayerData.Country, Cute.ResourcesManager.AssetLoadPathType.Country_32_16, true);
            }

            EmblemTex.mainTexture = Cute.Toolbox.ResourcesManager.LoadObject<Texture>(EmblemFileName, true);
            DegreeTex.mainTexture = Cute.Toolbox.ResourcesManager.LoadObject<Texture>(DegreeFileName, true);
            RankTex.mainTexture = Cute.Toolbox.ResourcesManager.LoadObject<Texture>(RankFileName, true);

            // With no country, CountryTex stays null from the clearing step.
            if (!string.IsNullOrEmpty(CountryFileName))
            {
                CountryTex.mainTexture = Cute.Toolbox.ResourcesManager.LoadObject<Texture>(CountryFileName, true);
            }

        }
    }
}
