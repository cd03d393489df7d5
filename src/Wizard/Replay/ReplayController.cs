/*
 * Builds a room-watch style battle from the stored replay record and plays back its recorded
 * message log. The constructor flags the game as a replay room battle, fills both players from the
 * record and starts a coroutine chain. The chain creates the network battle agent, registers the
 * players and decks, and readies the matching screen. Once the battle scene finishes loading, it
 * creates a ReplayDataHandler and feeds it the log. The handler is built only when the battle's
 * opening starts, so _replayDataHandler stays null until then.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using Wizard.RoomMatch;

namespace Wizard.Replay
{
    public class ReplayController
    {
        public Wizard.RoomMatch.ReplayDataHandler _replayDataHandler { get; private set; }

        /// <summary>
        /// Holds the recorded play list from the replay record, which is handed to the handler
        /// unchanged.
        /// </summary>
        private Dictionary<string, object> ReplayLog = new Dictionary<string, object>();

        private NetworkReplayBattleMgr       _networkBattleMgr;

        private float                        _constWaitTime;

        private Wizard.RoomMatch.Player OwnTarget;

        private Wizard.RoomMatch.Player OppoTarget;

        private Matching m_Matching;

        public ReplayController()
        {
            GameMgr.GetIns().IsReplayBattle = true;
            GameMgr.GetIns().GetDataMgrIns().m_BattleType = DataMgr.BattleType.ROOMBATTLE;
            // A 30-card deck sets the two-pick room flag; any other count leaves the flag as it
            // was.
            if(Data.ReplayBattleInfo.deck.Count == 30)
            {
                GameMgr.GetIns().GetDataMgrIns()._roomTwoPickFlg = true;
            }

            m_Matching = new Matching_RoomWatch(UIManager.GetInstance());
            ReplayLog = Data.ReplayBattleInfo.play_list;

            OwnTarget = new ReplayOwner();
            OppoTarget = new ReplayVisitor();

            // Players are filled here so that OwnTarget.ViewerId is set before ParseWatchData
            // compares the first-turn id against it.
            SetupUserInfo(null, OwnTarget);
            SetupUserInfo(null, OppoTarget);

            // The coroutines run on the UIManager instance because this class is not a
            // MonoBehaviour.
            UIManager.GetInstance().StartCoroutine(SetUpBattle());
        }

        private IEnumerator SetUpBattle()
        {
            // Waits until the agent exists before setting returnMatching on it.
            yield return UIManager.GetInstance().StartCoroutine(ToolboxGame.CreateRealtTimeNetworkBattleAgent());
            ToolboxGame.RealTimeNetworkBattle.returnMatching = m_Matching;

            ReceivedWatch();
        }

        /// <summary>
        /// Copies the profile fields of either the owner or the opponent from the replay record,
        /// chosen by the player's IsOwner flag.
        /// </summary>
        private void SetupUserInfo( OpenRoomBattleWatchTask.UserInfo reveive, Wizard.RoomMatch.Player player )
        {
            if ( player.IsOwner == true )
            {
                player.ViewerId = Data.ReplayBattleInfo.viewer_id;
                player.Name = Data.ReplayBattleInfo.name;
                player.Emblem = Data.ReplayBattleInfo.emblem_id;
                player.Degree = Data.ReplayBattleInfo.degree_id;
                player.Country = Data.ReplayBattleInfo.country_code;
                player.BattlePoint = Data.ReplayBattleInfo.battle_point;
                player.Rank = Data.ReplayBattleInfo.rank;
            }
            else
            {
                player.ViewerId = Data.ReplayBattleInfo.opponent_viewer_id;
                player.Name = Data.ReplayBattleInfo.opponent_name;
                player.Emblem = Data.ReplayBattleInfo.opponent_emblem_id;
                player.Degree = Data.ReplayBattleInfo.opponent_degree_id;
                player.Country = Data.ReplayBattleInfo.opponent_country_code;
                player.BattlePoint = Data.ReplayBattleInfo.opponent_battle_point;
                player.Rank = Data.ReplayBattleInfo.opponent_rank;
            }
        }
        
        private void ReceivedWatch()
        {
            	ParseWatchData();

				SetupUserInfo(null, OwnTarget);
				SetupUserInfo(null, OppoTarget);

                OnReplayReady();

				UIManager.GetInstance().StartCoroutine( this.WaitTillBattleCreate() );
        }

        private IEnumerator WaitTillBattleCreate()
		{
			// Polls once per frame until a battle manager exists and its loader reports isLoadEnd.
			// The checks run in order so that no member of a null object is read.
			while ( BattleMgrBase.GetIns() == null || BattleMgrBase.GetIns().m_SBattleLoad == null ||
				BattleMgrBase.GetIns().m_SBattleLoad.isLoadEnd == false )
			{
				yield return null;
			}

            m_Matching.GotoBattle();

            // The replay buttons are shown and the handler is created only when the opening
            // starts, so no recorded message is processed before the battle's opening.
            BattleMgrBase.GetIns().OnStartOpening += ( flag ) =>
			{
				_networkBattleMgr = BattleMgrBase.GetIns() as NetworkReplayBattleMgr;
                _networkBattleMgr.ReplayForwardBtn.gameObject.SetActive(true);
                _networkBattleMgr.ReplaySkipBtn.gameObject.SetActive(true);
                _networkBattleMgr.StopReplayBtn.gameObject.SetActive(true);
                _networkBattleMgr.ReplayController = this;

                // No room controller is passed because playback comes from the stored log.
                _replayDataHandler = new Wizard.RoomMatch.ReplayDataHandler(_networkBattleMgr, null, _constWaitTime);

                _replayDataHandler.OnBattleReceived(ReplayLog);
			};
        }

        private void OnReplayReady()
		{
			// Shows the matching-style loading screen and closes the in-scene loading overlay
			// before reading the selected class and deck.
			UIManager.GetInstance().createInSceneLoadingMatching( true, false );
			UIManager.GetInstance().closeInSceneLoading( true );

			int playerCharaClassId = GameMgr.GetIns().GetDataMgrIns().GetClassId();
			int playerDeckId       = GameMgr.GetIns().GetDataMgrIns().GetSelectDeckId();
			bool playerDefDeckFlag = GameMgr.GetIns().GetDataMgrIns().GetSelectDefDeck();

			m_Matching.FirstSetting( playerCharaClassId, playerDeckId, playerDefDeckFlag );

			// When the agent exists, it is set to the OffLine matching status.
			if ( ToolboxGame.RealTimeNetworkBattle )
			{
				ToolboxGame.RealTimeNetworkBattle.SetCurrentMatchingStatus( RealTimeNetworkBattleAgent.MatchingStatus.OffLine );
			}
		}

        /// <summary>
        /// Returns the turn state for the first player: 0 if the id is the owner's viewer id,
        /// otherwise 1. For example, with an owner id of 100, a first_turn of 100 gives 0 and a
        /// first_turn of 200 gives 1.
        /// </summary>
        private int DecideFirstUser(int id)
		{
			if (id == OwnTarget.ViewerId)
			{
				return 0;
			}
			return 1;
		}

        private bool isOwner(int id)
		{
			if (id == OwnTarget.ViewerId)
			{
				return true;
			}
			return false;
		}

        private void ParseWatchData()
		{
			int first = Data.ReplayBattleInfo.first_turn;

			GameMgr.GetIns().GetNetworkUserInfoData().TurnState = this.DecideFirstUser(first);

			// Both info dictionaries are built from the same record, each chosen by that player's
			// owner flag.
			Dictionary<string, object> myInfo = parseData( OwnTarget );
			Dictionary<string, object> oppoInfo = parseData( OppoTarget );

			GameMgr.GetIns().SettingSelfInfo(myInfo);

			GameMgr.GetIns().SettingOpponentInfo(oppoInfo);

			GameMgr.GetIns().GetNetworkUserInfoData().SetSelfDeck( Data.ReplayBattleInfo.deck );
			GameMgr.GetIns().GetNetworkUserInfoData().SetOppoDeck( Data.ReplayBattleInfo.opponent_deck );
		}

        	/// <summary>
        	/// Builds the user info dictionary. Field id and seed are shared by both sides, while
        	/// viewer id, character and sleeve come from the owner or opponent fields of the
        	/// record. Rank, degree, emblem, country and name come from the player object, and a
        	/// null or empty country or name is stored as an empty string.
        	/// </summary>
        	private Dictionary<string, object> parseData( Wizard.RoomMatch.Player player )
		{
			Dictionary<string, object> userInfo = new Dictionary<string, object>();

			string fieldIdKey = "fieldId";
			if (!userInfo.ContainsKey(fieldIdKey))
			{
				userInfo.Add(fieldIdKey, Data.ReplayBattleInfo.field_id);
			}

			string seedKey = "seed";
			if (!userInfo.ContainsKey(seedKey))
			{
				userInfo.Add(seedKey, Data.ReplayBattleInfo.seed);
			}

			if( player.IsOwner )
			{
				if (!userInfo.ContainsKey("viewerId"))
				{
					userInfo.Add("viewerId", Data.ReplayBattleInfo.viewer_id);
				}
				if (!userInfo.ContainsKey("charaId"))
				{
					userInfo.Add("charaId", Data.ReplayBattleInfo.chara_id);
				}
				if (!userInfo.ContainsKey("sleeveId"))
				{
					userInfo.Add("sleeveId", Data.ReplayBattleInfo.sleeve_id);
				}
			}
			else
			{
				if (!userInfo.ContainsKey("viewerId"))
				{
					userInfo.Add("viewerId", Data.ReplayBattleInfo.opponent_viewer_id);
				}
				if (!userInfo.ContainsKey("charaId"))
				{
					userInfo.Add("charaId", Data.ReplayBattleInfo.opponent_chara_id);
				}
				if (!userInfo.ContainsKey("sleeveId"))
				{
					userInfo.Add("sleeveId", Data.ReplayBattleInfo.opponent_sleeve_id);
				}
			}

			if (!userInfo.ContainsKey("rank"))
			{
				userInfo.Add("rank", player.Rank);
			}
			if (!userInfo.ContainsKey("degreeId"))
			{
				userInfo.Add("degreeId", player.Degree);
			}
			if (!userInfo.ContainsKey("emblemId"))
			{
				userInfo.Add("emblemId", player.Emblem);
			}
			if (!userInfo.ContainsKey("country_code"))
			{
				userInfo.Add("country_code", string.IsNullOrEmpty(player.Country) ? string.Empty : player.Country);
			}
			if (!userInfo.ContainsKey("userName"))
			{
				userInfo.Add("userName", string.IsNullOrEmpty(player.Name) ? string.Empty : player.Name);
			}
			if (!userInfo.ContainsKey("battlePoint"))
			{
				userInfo.Add("battlePoint", player.BattlePoint);
			}

			return userInfo;
		}
	}
}
