// All AI master data by name (card data of the common table and of each AI deck, style rows, emote sets, execute lines) and the set-up of the next battle's AI, which EnemyAI reads back.
using System.Collections.Generic;

namespace Wizard
{
	public class AIDataLibrary
	{
		private AIDeckData commonDeck = new AIDeckData();
		private List<AIPolicyData> commonStyle = new List<AIPolicyData>();
		private Dictionary<string, AIDeckData> deckDic = new Dictionary<string, AIDeckData>();
		private Dictionary<string, List<AIPolicyData>> styleDic = new Dictionary<string, List<AIPolicyData>>();
		private Dictionary<string, AIEmoteSet> emoteDic = new Dictionary<string, AIEmoteSet>();
		private AIExecuteLineData executeLine = new AIExecuteLineData();
		private AISetUpData setUpData;

		public void Clear()
		{
			commonDeck.Clear();
			commonStyle.Clear();
			deckDic.Clear();
			styleDic.Clear();
			emoteDic.Clear();
			executeLine.Clear();
			setUpData = null;
		}

		public AIDeckData CommonDeck
		{
			get { return commonDeck; }
		}

		public List<AIPolicyData> CommonStyle
		{
			get { return commonStyle; }
		}

		public void RegisterCommonData(AICardDataAsset asset)
		{
			commonDeck.RegisterCardData(asset);
		}

		public void RegisterCommonStyle(List<AIPolicyDataAsset> assets)
		{
			commonStyle = ConvertPolicies(assets);
		}

		public void RegisterDeck(string deckName, AIDeckData deck)
		{
			deckDic[deckName] = deck;
		}

		public void RegisterDeckStyle(string styleName, List<AIPolicyDataAsset> assets)
		{
			styleDic[styleName] = ConvertPolicies(assets);
		}

		public void RegisterEmoteSet(string emoteName, AIEmoteSet emoteSet)
		{
			emoteDic[emoteName] = emoteSet;
		}

		/// <summary>
		/// Execute-damage rows (what the player can deal at each max PP); CreateExecuteLineData filters them by class.
		/// </summary>
		public void RegisterExecuteLine(List<AIExecuteDamageDataAsset> assets)
		{
			executeLine.CreateFromAsset(assets);
		}

		public void SaveBattleSetUpInfo(int classID, AI_LOGIC_LV logicLv, string deckName, string styleName, string emoteName, bool doesUseEmote)
		{
			setUpData = new AISetUpData(classID, logicLv, deckName, styleName, emoteName, doesUseEmote);
		}

		public AISetUpData GetBattleSetUpInfo()
		{
			return setUpData;
		}

		public AIDeckData SearchDeckData(string deckName)
		{
			AIDeckData deck;
			return (deckName != null && deckDic.TryGetValue(deckName, out deck)) ? deck : null;
		}

		public List<AIPolicyData> SearchStyleData(string styleName)
		{
			List<AIPolicyData> style;
			return (styleName != null && styleDic.TryGetValue(styleName, out style)) ? style : null;
		}

		public AIEmoteSet SearchEmoteSet(string emoteName)
		{
			AIEmoteSet emoteSet;
			return (emoteName != null && emoteDic.TryGetValue(emoteName, out emoteSet)) ? emoteSet : null;
		}

		/// <summary>
		/// The execute lines that hold against the given class: the common rows and the rows of that class.
		/// </summary>
		public AIExecuteLineData CreateExecuteLineData(int classId)
		{
			var filter = new List<AICategory> { AICategory.COMMON, AIPolicyData.ConvertClassIdToCategory(classId) };
			var data = new AIExecuteLineData(filter);
			data.MixInExecuteLine(executeLine);
			return data;
		}

		private static List<AIPolicyData> ConvertPolicies(List<AIPolicyDataAsset> assets)
		{
			var list = new List<AIPolicyData>();
			if (assets != null)
			{
				foreach (AIPolicyDataAsset asset in assets)
				{
					list.Add(new AIPolicyData(asset));
				}
			}
			return list;
		}
	}
}
