/*
 * The player's two-pick run as the top and entry answers carry it (draft step, class offer, deck,
 * card offer, battle record, entry progress, reward table); the choose, finish and retire tasks
 * update parts of it.
 */
using System.Collections.Generic;
using LitJson;
using Wizard.Scripts.Network.Data.TableData.Arena.TwoPick;
using Wizard.Scripts.Network.Data.TaskData.Arena.TwoPick;

namespace Wizard.Scripts.Network.Data.TaskData.Arena {
    /// <summary>
    /// 2Pick run state
    /// </summary>
    public class TwoPickInfo {
        /// <summary>
        /// Draft step (prepare_state)
        /// </summary>
        public enum PREPARE_STATE {
            NONE = 0,
            CLASS_SELECT = 1,
            CARD_SELECT = 2,
            SETTING_COMPLETED = 3,
        }

        private PREPARE_STATE prepareState = PREPARE_STATE.NONE;

        public CandidateClass classInfo;
        public Deck deckInfo = new Deck();
        public CandidateCardInfo candidateCardInfo = new CandidateCardInfo();
        public BattleResult battleResult = new BattleResult();
        public EntryInfo entryInfo = new EntryInfo();
        public RewardInfo rewardInfo;
        public List<ReceivedReward> entryRewardList;

        public TwoPickInfo() {
        }

        /// <summary>
        /// Members the answer leaves out keep their empty defaults (no run yet: only prepare_state 0 and the reward table).
        /// </summary>
        public TwoPickInfo(JsonData data) {
            this.prepareState = (PREPARE_STATE)data.ToIntOrDefault("prepare_state", 0);
            if (Has(data, "class_info")) this.classInfo = new CandidateClass(data["class_info"]);
            if (Has(data, "deck_info")) this.deckInfo = new Deck(data["deck_info"]);
            if (Has(data, "candidate_card_list")) this.candidateCardInfo = new CandidateCardInfo(data["candidate_card_list"]);
            if (Has(data, "battle_result")) this.battleResult = new BattleResult(data["battle_result"]);
            if (Has(data, "entry_info")) this.entryInfo = new EntryInfo(data["entry_info"]);
            if (Has(data, "reward_list")) this.rewardInfo = new RewardInfo(data["reward_list"]);
        }

        private static bool Has(JsonData data, string key) {
            return data.IsObject && data.ContainsKey(key) && data[key] != null;
        }

        public PREPARE_STATE GetPrepareState() {
            return this.prepareState;
        }

        /// <summary>
        /// Once a class is chosen the draft moves on to picking cards.
        /// </summary>
        public void SetClassInfo(JsonData data) {
            this.classInfo = new CandidateClass(data);
            if (this.classInfo.selectedClassId != 0 && this.prepareState < PREPARE_STATE.CARD_SELECT) {
                this.prepareState = PREPARE_STATE.CARD_SELECT;
            }
        }

        /// <summary>
        /// A deck whose picks are complete finishes the draft.
        /// </summary>
        public void SetDeckInfo(JsonData data) {
            this.deckInfo = new Deck(data);
            if (this.deckInfo.isSelectCompleted) {
                this.prepareState = PREPARE_STATE.SETTING_COMPLETED;
            }
        }

        public void SetCandidateCardList(JsonData data) {
            this.candidateCardInfo = new CandidateCardInfo(data);
        }

        /// <summary>
        /// Rewards granted when the run ends (finish or retire).
        /// </summary>
        public void SetEntryRewardList(JsonData data) {
            this.entryRewardList = new List<ReceivedReward>();
            for (int i = 0; i < data.Count; i++) {
                this.entryRewardList.Add(new ReceivedReward(data[i]));
            }
        }
    }
}
