/*
 * Builds area-select chapter entries for the currently selected class character from quest master
 * data, and marks each one as open or cleared by matching it against the user's quest list. The
 * constructor does all the work once, so the list reflects the data at construction time.
 * GetChapterData hands back that same list instance, so a change made by one caller is seen by
 * later callers.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChapterInfoCreater {

    private List<AreaSelectUI.ChapterData> _chapterDataList;

    public ChapterInfoCreater()
    {
        // Capacity 8 is only an initial size; the list grows if more rows match.
        _chapterDataList = new List<AreaSelectUI.ChapterData>(8);

        int imageBGCharID = GameMgr.GetIns().GetDataMgrIns().SelectedClassCharID;

        AreaSelectUI.ChapterData chapterData = null;

        foreach (QuestMaster questMasterWork in Wizard.Data.QuestInfo.data.quest_master)
        {
            // Only rows whose quest_id equals the selected character ID are kept, and chapters
            // above 6 are dropped.
            if (imageBGCharID != questMasterWork.quest_id)
                continue;

            if (questMasterWork.chapter_id > 6)
                continue;

            chapterData = new AreaSelectUI.ChapterData();
            chapterData.ChapterID = questMasterWork.chapter_id;
            // Both numbers are padded to two digits, so character 3 and chapter 2 give
            // "ST_chapter_03_02".
            chapterData.ChapterNames = AreaSelectUI.GetCardMasterTextStory(string.Format("ST_chapter_{0}_{1}", imageBGCharID.ToString("00"), questMasterWork.chapter_id.ToString("00")));
            chapterData.LandmarkActive = (AreaSelectUI.LANDMARK_TYPE)(questMasterWork.landmark);
            chapterData.Battle3DFieldID = questMasterWork.battle3dfield_id;
            // int.Parse and float.Parse throw on non-numeric text, which aborts the whole
            // constructor.
            chapterData.ChapterBGID = int.Parse(questMasterWork.bg_file_name);
            chapterData.MapIconPos.x = float.Parse(questMasterWork.x_coordinate);
            chapterData.MapIconPos.y = float.Parse(questMasterWork.y_coordinate);
            chapterData.Reward = questMasterWork.reward;
            chapterData.IsUnderMaintenance = !(questMasterWork.is_available_deck);
            chapterData.IsUseLandmarkOffset = (AreaSelectUI.LANDMARK_TYPE.TYPE_NULL == chapterData.LandmarkActive) ? false : true;

            chapterData.IsOpen = false;
            chapterData.IsClear = false;

            // A chapter counts as open only if a user quest row has the same quest and chapter.
            // The first match decides IsClear, and any non-zero is_finish means cleared.
            foreach (UserQuest userQuestWork in Wizard.Data.QuestInfo.data.user_quest_list)
            {
                if (questMasterWork.quest_id == userQuestWork.quest_id && questMasterWork.chapter_id == userQuestWork.chapter_id)
                {
                    chapterData.IsOpen = true;
                    chapterData.IsClear = (0 == userQuestWork.is_finish) ? false : true;
                    break;
                }
            }
            _chapterDataList.Add(chapterData);
        }
    }

    public List<AreaSelectUI.ChapterData> GetChapterData()
    {
        return _chapterDataList;
    }
}
