/*
 * The player's own profile as the screens show it, read from and written to Data.Load.data (filled
 * by LoadTask): name, currencies, rank and points, the promotion match, and the emblem, degree, rank
 * and country textures, whose asset groups are loaded ahead and attached to UITextures by size.
 */
using System.Collections.Generic;
using Cute;
using UnityEngine;

namespace Wizard
{
	public static class PlayerStaticData
	{
		public enum EmblemTexSize { _64_64, _256_256 }
		public enum DegreeTexSize { _256_64, _512_128 }
		public enum CountryTexSize { _64_32 }
		public enum RankTexSize { _64_64, _128_128, _256_256 }

		/// <summary>
		/// One of the player's images (e.g. the rank icon) in all the sizes the screens ask for.
		/// </summary>
		public class UserTexture
		{
			private readonly ResourcesManager.AssetLoadPathType[] _types;
			private string _name;

			public UserTexture(params ResourcesManager.AssetLoadPathType[] types)
			{
				_types = types;
			}

			/// <summary>
			/// Starts loading the asset groups of the named image (an id such as "100000000" or rank "05").
			/// </summary>
			public void Load(string name)
			{
				_name = name;
				ResourcesManager.StartCoroutine_LoadAssetGroupAsync(Groups(name), null);
			}

			/// <summary>
			/// Swaps the loaded image oldName for newName, e.g. when the rank changes.
			/// </summary>
			public void ChangeTexture(string oldName, string newName)
			{
				ResourcesManager.RemoveAssetGroup(Groups(oldName));
				Load(newName);
			}

			public void Attach(UITexture texture, ResourcesManager.AssetLoadPathType type, string name)
			{
				if (texture == null)
				{
					return;
				}
				if (name != _name)
				{
					Load(name);
				}
				texture.mainTexture = ResourcesManager.LoadObject<Texture>(ResourcesManager.GetAssetTypePath(name, type, true), true, false);
			}

			private List<string> Groups(string name)
			{
				List<string> groups = new List<string>();
				foreach (ResourcesManager.AssetLoadPathType type in _types)
				{
					groups.Add(ResourcesManager.GetAssetTypePath(name, type, false));
				}
				return groups;
			}
		}

		public static readonly UserTexture UserEmblemTexture = new UserTexture(ResourcesManager.AssetLoadPathType.Emblem_64_64, ResourcesManager.AssetLoadPathType.Emblem_256_256);
		public static readonly UserTexture UserDegreeTexture = new UserTexture(ResourcesManager.AssetLoadPathType.Degree_256_64);
		public static readonly UserTexture UserRankTexture = new UserTexture(ResourcesManager.AssetLoadPathType.RankIcon_64_64, ResourcesManager.AssetLoadPathType.RankIcon_128_128, ResourcesManager.AssetLoadPathType.RankIcon_256_256);
		public static readonly UserTexture UserCountryTexture = new UserTexture(ResourcesManager.AssetLoadPathType.Country_64_32);

		private static LoadDetail Load
		{
			get { return Data.Load.data; }
		}

		public static int UserViewerID
		{
			get { return Certification.ViewerId; }
		}

		public static string UserName
		{
			get { return Load.user_info.name; }
			set { Load.user_info.name = value; }
		}

		public static string UserCountryCode
		{
			get { return Load.user_info.country_code; }
			set { Load.user_info.country_code = value; }
		}

		public static int UserEmblemID
		{
			get { return Load.user_info.selected_emblem_id; }
			set { Load.user_info.selected_emblem_id = value; }
		}

		public static int UserDegreeID
		{
			get { return Load.user_info.selected_degree_id; }
			set { Load.user_info.selected_degree_id = value; }
		}

		public static int UserCrystalCount
		{
			get { return Load.user_crystal_count.total_crystal; }
		}

		public static int UserRupyCount
		{
			get { return Load.user_crystal_count.rupy; }
		}

		public static int UserRedEtherCount
		{
			get { return Load.user_crystal_count.red_ether; }
			set { Load.user_crystal_count.red_ether = value; }
		}

		public static int UserRank
		{
			get { return Load.user_rank.rank; }
			set { Load.user_rank.rank = value; }
		}

		public static int UserBattlePoint
		{
			get { return Load.user_rank.battle_point; }
			set { Load.user_rank.battle_point = value; }
		}

		public static int UserMasterPoint
		{
			get { return Load.user_rank.master_point; }
			set { Load.user_rank.master_point = value; }
		}

		public static int UserRankWinCount
		{
			get { return Load.user_rank.rank_match_total_win_count; }
		}

		/// <summary>
		/// Points still needed for the next rank.
		/// </summary>
		public static int UserNextRankExp
		{
			get { return Load.user_rank.until_next_rank_point; }
		}

		/// <summary>
		/// Points earned since the current rank began (its span minus what is still needed).
		/// </summary>
		public static int UserBattlePointEachRank
		{
			get { return Mathf.Max(0, Load.user_rank.next_rank_necessary_point - Load.user_rank.until_next_rank_point); }
		}

		public static int UserPromotionMatchCount
		{
			get { return Load.user_promotion_match.match_count; }
			set { Load.user_promotion_match.match_count = value; }
		}

		public static bool UserPromotionFlag
		{
			get { return Load.user_promotion_match.is_promotion; }
			set { Load.user_promotion_match.is_promotion = value; }
		}

		public static int UserPromotionWinCount
		{
			get { return Load.user_promotion_match.win; }
		}

		public static int UserPromotionLoseCount
		{
			get { return Load.user_promotion_match.lose; }
		}

		/// <summary>
		/// Result of the index-th promotion match: bit index of battle_result is set for a win.
		/// </summary>
		public static bool UserPromotionIsWin(int index)
		{
			return ((Load.user_promotion_match.battle_result >> index) & 1) == 1;
		}

		/// <summary>
		/// True at the top rank of rank_info_list, which has no next rank.
		/// </summary>
		public static bool IsMaxRank()
		{
			int maxTier = 0;
			if (Load.rank_info_list != null)
			{
				foreach (RankInfo info in Load.rank_info_list)
				{
					maxTier = Mathf.Max(maxTier, info.tier);
				}
			}
			return maxTier > 0 && UserRank >= maxTier;
		}

		/// <summary>
		/// The top rank is the master rank, counted in master points instead of battle points.
		/// </summary>
		public static bool IsMasterRank()
		{
			return IsMaxRank();
		}

		public static void LoadUserEmblemTexture()
		{
			UserEmblemTexture.Load(UserEmblemID.ToString());
		}

		public static void LoadUserDegreeTexture()
		{
			UserDegreeTexture.Load(UserDegreeID.ToString());
		}

		public static void LoadUserRankTexture()
		{
			UserRankTexture.Load(UserRank.ToString("00"));
		}

		public static void LoadUserCountryTexture()
		{
			if (!string.IsNullOrEmpty(UserCountryCode))
			{
				UserCountryTexture.Load(UserCountryCode);
			}
		}

		public static void AttachUserEmblemTexture(UITexture texture, EmblemTexSize size)
		{
			UserEmblemTexture.Attach(texture, size == EmblemTexSize._64_64 ? ResourcesManager.AssetLoadPathType.Emblem_64_64 : ResourcesManager.AssetLoadPathType.Emblem_256_256, UserEmblemID.ToString());
		}

		/// <summary>
		/// Both sizes use the 256x64 asset, the largest degree image there is.
		/// </summary>
		public static void AttachUserDegreeTexture(UITexture texture, DegreeTexSize size)
		{
			UserDegreeTexture.Attach(texture, ResourcesManager.AssetLoadPathType.Degree_256_64, UserDegreeID.ToString());
		}

		public static void AttachUserRankTexture(UITexture texture, RankTexSize size)
		{
			ResourcesManager.AssetLoadPathType type = ResourcesManager.AssetLoadPathType.RankIcon_256_256;
			if (size == RankTexSize._64_64)
			{
				type = ResourcesManager.AssetLoadPathType.RankIcon_64_64;
			}
			else if (size == RankTexSize._128_128)
			{
				type = ResourcesManager.AssetLoadPathType.RankIcon_128_128;
			}
			UserRankTexture.Attach(texture, type, UserRank.ToString("00"));
		}

		public static void AttachUserCountryTexture(UITexture texture, CountryTexSize size)
		{
			if (string.IsNullOrEmpty(UserCountryCode))
			{
				return;
			}
			UserCountryTexture.Attach(texture, ResourcesManager.AssetLoadPathType.Country_64_32, UserCountryCode);
		}
	}
}
