// Stand-in for the app server's story area: the chapter table from ServerData, each user's progress,
// chapter start with the chosen deck, and clear rewards and class experience on the first clear.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public static class Story
	{
		public static void Register(Api a)
		{
			a.On("story/info", c => J.O(
				"story_master_list", J.L(c.T.C.story.Select(ch => J.O("story_id", ch.story_id, "chapter_id", ch.chapter_id, "x_coordinate", ch.x, "y_coordinate", ch.y,
					"enemy_class_id", ch.enemy_class_id, "enemy_ai_level", ch.enemy_ai_level, "bg_file_name", ch.bg, "landmark", ch.landmark, "battle3dfield_id", ch.field,
					"skin_id_override", ch.skin, "is_available_deck", ch.available_deck, "story_reward", J.L(ch.rewards.Select(J.Reward))))),
				"user_story_list", J.L(c.T.C.story.Where(ch => Open(c, ch)).Select(ch => c.Me.Story.FirstOrDefault(x => x.StoryId == ch.story_id && x.ChapterId == ch.chapter_id) ?? new Quest { StoryId = ch.story_id, ChapterId = ch.chapter_id })
					.Select(q => J.O("story_id", q.StoryId, "chapter_id", q.ChapterId, "is_finish", q.Finish, "play_count", q.Plays, "win", q.Win, "lose", q.Lose)))));
			a.On("story/start", Start);
			a.On("story/finish", Finish);
		}

		static Quest Progress(User u, int story, int chapter)
		{
			var q = u.Story.FirstOrDefault(x => x.StoryId == story && x.ChapterId == chapter);
			if (q == null) u.Story.Add(q = new Quest { StoryId = story, ChapterId = chapter });
			return q;
		}

		/// <summary>A chapter is open when it is its story's first or the one before it is cleared.</summary>
		static bool Open(Ctx c, Chapter ch)
		{
			var before = c.T.C.story.Where(x => x.story_id == ch.story_id && x.chapter_id < ch.chapter_id).OrderBy(x => x.chapter_id).LastOrDefault();
			return before == null || c.Me.Story.Any(q => q.StoryId == before.story_id && q.ChapterId == before.chapter_id && q.Finish == 1);
		}

		static Chapter Find(Ctx c) => c.T.C.story.FirstOrDefault(x => x.story_id == c.Int("story_id") && x.chapter_id == c.Int("chapter_id")) ?? throw new ApiError(Api.RC_USER_STATUS);

		static object Start(Ctx c)
		{
			var u = c.Me;
			var ch = Find(c);
			if (!Open(c, ch)) throw new ApiError(Api.RC_USER_STATUS);
			// A chapter without deck choice plays the default deck of its story's class.
			var side = Battle.Resolve(c, ch.available_deck == 0 ? 90 + ch.story_id : c.Int("deck_no"), "story");
			Progress(u, ch.story_id, ch.chapter_id).Plays++;
			u.Stats["story_playing"] = ch.story_id * 1000 + ch.chapter_id;
			Deck d;
			string name = side.DeckNo < 90 && u.Decks.TryGetValue(side.DeckNo, out d) ? d.Name : "";
			return J.O("user_deck", J.O("deck_no", side.DeckNo, "class_id", side.ClassId, "sleeve_id", side.SleeveId, "deck_name", name,
				"is_complete_deck", side.Cards.Count == 40 ? 1 : 0, "card_id_array", J.L(side.Cards)));
		}

		static object Finish(Ctx c)
		{
			var u = c.Me;
			var ch = Find(c);
			if (u.Stat("story_playing") != ch.story_id * 1000 + ch.chapter_id) throw new ApiError(Api.RC_USER_STATUS);
			u.Stats.Remove("story_playing");
			var q = Progress(u, ch.story_id, ch.chapter_id);
			bool clear = c.Int("is_finish") == 1;
			if (clear) {
				q.Win++;
				u.AddStat("story_win");
				if (q.Finish == 0) {
					q.Finish = 1;
					u.AddStat("story_clear");
					foreach (var r in ch.rewards) Api.Grant(u, r, "story");
				}
			}
			else q.Lose++;
			int deckNo = c.Int("deck_no");
			Deck deck;
			int classId = deckNo >= 90 ? deckNo - 90 : u.Decks.TryGetValue(deckNo, out deck) ? deck.ClassId : ch.story_id;
			int gain = c.T.ClassIds.Contains(classId) ? Battle.GiveExp(c, classId, clear ? ch.exp : ch.exp / 4) : 0;
			var achieved = Missions.Achieved(c);
			var cs = u.Class(classId);
			return J.O("get_class_experience", gain, "class_experience", cs.Exp, "class_level", cs.Level,
				"user_story_list", J.L(u.Story.Select(x => J.O("story_id", x.StoryId, "chapter_id", x.ChapterId, "is_finish", x.Finish))),
				"achieved_info", achieved, "user_crystal_count", J.Crystal(u));
		}
	}
}
