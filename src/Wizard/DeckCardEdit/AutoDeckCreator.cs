/*
 * Builds a deck for one clan from the user's owned cards, keeping only that clan's cards and
 * neutral (ALL) cards and skipping maintenanceCards. Each owned card is expanded into one entry
 * per copy, and copies already in the deck are removed. Legendaries are added next, then each cost
 * bucket from 2 up to 7-and-above is filled. A working array counts the slots left in each bucket,
 * and a surplus carries unfilled slots into later buckets. Each pick takes the head of a shuffled
 * list and is refused when three deck cards share its base ID.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using UnityEngine;

namespace Wizard.DeckCardEdit
{
	public class AutoDeckCreator
	{
		private const int DECK_CARD_NUM_MAX = 40; // デッキのカード枚数の上限
		private const int SAME_KIND_NUM_MAX = 3; // 同じカードの枚数の上限
		private const int LEGENDARY_RARITY = 4; // レジェンダリーレアリティの値
		private const int NUM_OF_LEGENDARY = 5; // この枚数まではレジェンダリーを入れる
		private const int MIN_COST = 2; // 最低コスト

		// それぞれのコストの数を定義する（2～7（8+））
		private static readonly ReadOnlyCollection<int> NUM_OF_EACH_COST = Array.AsReadOnly(
			new int[]{ 12, 8, 6, 5, 5, 4 }
		);

		/// <summary>
		/// The passed deck list is added to in place, and the same list is then trimmed and sorted
		/// into the returned copy.
		/// </summary>
		public static List<int> Create(CardBasePrm.ClanType clan, List<int> deck, int[] maintenanceCards)
		{
			// Works on a copy so the shared read-only targets stay unchanged between calls.
			int[] num_of_each_cost = NUM_OF_EACH_COST.ToArray();

			if (deck == null)
			{
				deck = new List<int>();
			}

			Dictionary<int, int> own_cards_pair = GameMgr.GetIns().GetDataMgrIns().GetUserOwnCardData()
				.Select(pair => new { pair, cardClan = GetClan(pair.Key) })
				.Where(a => (a.cardClan == CardBasePrm.ClanType.ALL || a.cardClan == clan) && !maintenanceCards.Contains(a.pair.Key))
				.Select(a => a.pair)
				.ToDictionary(entry => entry.Key, entry => entry.Value);

			List<int> own_cards = new List<int>(); // 所持カードのリスト（同じカードを所持数だけ複製）
			int[] ids = own_cards_pair.Keys.ToArray();
			int[] order = own_cards_pair.Values.ToArray();
			// Keys and Values enumerate in matching order, so owning card 100 twice and card 200
			// once gives [100, 100, 200].
			for (int i = 0; i < ids.Length; i++)
			{
				for (int l = 0; l < order[i]; l++)
				{
					own_cards.Add(ids[i]);
				}
			}

			// デッキにあるカードの数をカウントして、所持カードから除外し、
			// 各コストの数を数える。
			for (int i = deck.Count, j = 0; j < i; ++j)
			{
				// Costs are clamped into the six buckets: cost 1 goes to index 0, cost 4 to index
				// 2, and cost 9 to index 5.
				int index = Mathf.Clamp(GetCost(deck[j]) - MIN_COST, 0, num_of_each_cost.Length - 1);
				num_of_each_cost[index] = Mathf.Max(0, num_of_each_cost[index] - 1);

				// Remove drops only one copy, so owning three copies with two in the deck leaves
				// one copy available.
				own_cards.Remove(deck[j]);
			}

			// デッキにいるレジェンダリーの数
			int num_of_legendary = deck.Count(entry => GetRarity(entry) >= LEGENDARY_RARITY);

			// 所持カードのレジェンダリーのリスト
			List<int> lege_cards = own_cards.Where(id => GetRarity(id) >= LEGENDARY_RARITY)
				.OrderBy(id => Guid.NewGuid())
				.ToList();

			// 所持しているレジェンダリーの数
			int owned_num_of_legendary = lege_cards.Count;

			// The loop starts from the legendaries already in the deck, so a deck holding two gets
			// at most three more. When a card is refused, both i and the bound drop by one, so the
			// next shuffled card is tried.
			for (int i = num_of_legendary; i < NUM_OF_LEGENDARY && i < owned_num_of_legendary; i++)
			{
				int baseId = GetBaseID(lege_cards[0]);
				if (deck.Count(entry => GetBaseID(entry) == baseId) >= SAME_KIND_NUM_MAX)
				{
					i--;
					owned_num_of_legendary--;
				}
				else
				{
					deck.Add(lege_cards[0]);
				}
				// コスト数を更新する処理
				int index = Mathf.Clamp(GetCost(lege_cards[0]) - MIN_COST, 0, num_of_each_cost.Length - 1);
				num_of_each_cost[index] = Mathf.Max(0, num_of_each_cost[index] - 1);

				own_cards.Remove(lege_cards[0]);
				lege_cards.RemoveAt(0);
			}

			// レジェンダリーカードもデッキに入らなかった場合は、所持カードから除外する
			owned_num_of_legendary = lege_cards.Count;
			// Leftover legendaries are taken out so the cost-curve stage never adds them.
			for (int i = 0; i < owned_num_of_legendary; i++)
			{
				own_cards.Remove(lege_cards[i]);
			}

			Func<int, int, bool> filter = null;
			int surplus = 0;
			for (int i = 0; i < num_of_each_cost.Length; i++)
			{
				// Bucket 0 takes every cost of 2 or less, and the last bucket takes every cost of
				// 7 or more.
				if (i == 0)
				{
					filter = (int cost, int tag) => cost <= tag;
				}
				else if (i == num_of_each_cost.Length - 1)
				{
					filter = (int cost, int tag) => cost >= tag;
				}
				else
				{
					filter = (int cost, int tag) => cost == tag;
				}
				// Candidates are sorted by clan value in descending order and then shuffled within
				// each clan.
				int tagCost = i + MIN_COST;

				// 所持カードでそのコストのもの
				List<int> extracted_cards = own_cards.Where(id => filter(GetCost(id), tagCost))
					.OrderByDescending(id => GetClan(id))
					.ThenBy(id => Guid.NewGuid())
					.ToList();

				int owned_of_this_cost = extracted_cards.Count;

				for (int j = 0; j < num_of_each_cost[i] + surplus && j < owned_of_this_cost; j++)
				{
					int baseId = GetBaseID(extracted_cards[0]);
					if (deck.Count(entry => GetBaseID(entry) == baseId) >= SAME_KIND_NUM_MAX)
					{
						j--;
						owned_of_this_cost--;
					}
					else
					{
						deck.Add(extracted_cards[0]);
					}

					own_cards.Remove(extracted_cards[0]);
					extracted_cards.RemoveAt(0);
				}

				// With a target of 8 and only 5 usable cards, surplus grows by 3, so the next
				// bucket aims for its own target plus 3. Any excess owned cards lower the surplus,
				// but it never goes below zero.
				surplus += num_of_each_cost[i] - owned_of_this_cost;
				surplus = Mathf.Max(0, surplus);
			}

			// まだ余りがある場合はクラスカードから優先的に入れる
			if (surplus > 0)
			{
				// Remaining slots are filled from any card still owned, using the same clan
				// ordering and the same three-copy check.
				List<int> extracted_cards = own_cards.OrderByDescending(id => GetClan(id))
					.ThenBy(id => Guid.NewGuid())
					.ToList();

				int owned = extracted_cards.Count;
				for (int i = 0; i < surplus && i < owned; i++)
				{
					int baseId = GetBaseID(extracted_cards[0]);
					if (deck.Count(entry => GetBaseID(entry) == baseId) >= SAME_KIND_NUM_MAX)
					{
						i--;
						owned--;
					}
					else
					{
						deck.Add(extracted_cards[0]);
					}
					own_cards.Remove(extracted_cards[0]);
					extracted_cards.RemoveAt(0);
				}
			}

			// Take keeps insertion order, so cards from the original deck and the legendaries
			// survive the cap before any cost-curve picks.
			return deck.Take(Mathf.Min(deck.Count, DECK_CARD_NUM_MAX)) // 40枚以内に調整
				.OrderBy(id => id)
				.ToList();
		}

		private static int GetCost(int id)
		{
			return CardMaster.GetInstance().GetCardParameterFromId(id).Cost;
		}

		private static CardBasePrm.ClanType GetClan(int id)
		{
			return CardMaster.GetInstance().GetCardParameterFromId(id).Clan;
		}

		private static int GetRarity(int id)
		{
			return CardMaster.GetInstance().GetCardParameterFromId(id).Rarity;
		}

		private static int GetBaseID(int id)
		{
			return CardMaster.GetInstance().GetCardParameterFromId(id).BaseCardId;
		}
	}
}
