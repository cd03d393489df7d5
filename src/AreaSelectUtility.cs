/*
 * Answers chapter progress questions from the shared user quest list in Wizard.Data.QuestInfo. In
 * that list a quest_id groups chapters, and an is_finish of 0 marks a chapter as unfinished. Each
 * method reads the list again on every call and keeps no state of its own.
 */
using System.Collections.Generic;

public class AreaSelectUtility
{
    /// <summary>
    /// 指定エリア情報の開放・クリア状態取得
    /// </summary>
    /// <param name="classID"></param>
    /// <param name="chapterID"></param>
    /// <param name="retIsOpened"></param>
    /// <param name="retIsCleared"></param>
    public static void CheckChapterCleared(int classID, int chapterID, ref bool retIsOpened, ref bool retIsCleared)
    {
		List<UserQuest> lst = Wizard.Data.QuestInfo.data.user_quest_list;

		//指定エリアの情報を取得する
		UserQuest chapter = lst.Find(delegate (UserQuest qst) { return ((qst.quest_id == classID) && (qst.chapter_id == chapterID)); });

		//対象エリアの初回解禁状態を返す
		retIsOpened = (null != chapter);

		//対象エリアのクリア状態を返す
		retIsCleared = ((null == chapter) || (0 == chapter.is_finish)) ? (false) : (true);
    }

    /// <summary>
    /// 指定クラスのエリアの内、未クリアの最初のエリアIDを返す。無ければ０
    /// </summary>
    /// <param name="classID"></param>
    public static int GetChapterNotCleared(int classID)
    {
		List<UserQuest> lst = Wizard.Data.QuestInfo.data.user_quest_list;

		// 指定クラスの情報を全て取得する
		List<UserQuest> qlst = lst.FindAll(delegate (UserQuest qst) { return (qst.quest_id == classID); });

		int retChapter = 0;
		// Returns the chapter_id of the first unfinished entry in list order, not the lowest
		// chapter number. It returns 0 when the class has no entries or all of them are finished.
		for (int i = 0; i < qlst.Count; i++)
		{
			if (qlst[i].is_finish == 0)
			{
				retChapter = qlst[i].chapter_id;
				break;
			}
		}

		return retChapter;   
    }

    /// <summary>
    /// 指定クラス以外のエリアの内、未クリアのものが存在するかどうか
    /// </summary>
    /// <param name="exceptClassID"></param>
    /// <returns></returns>
    public static bool CheckChapterNotCleared(int exceptClassID)
	{
		List<UserQuest> lst = Wizard.Data.QuestInfo.data.user_quest_list;

		// Stops at the first unfinished entry outside the excluded class; an empty list gives
		// false.
		for (int i = 0; i < lst.Count; i++)
		{
			// 指定クラスのエリアは除く
			if (lst[i].quest_id == exceptClassID) { continue; }

			// 未クリア
			if (lst[i].is_finish == 0) { return true; }
		}

		// 全てクリア
		return false;
	}
}
