/*
 * Builds a scrollable vertical list of name/description plates by cloning a template plate, and
 * fits that list into a dialog window. SetKeywordInfos looks up each current word's description by
 * its position in the keyword list, while SetBuffInfos passes names and descriptions straight
 * through. Both feed AddKeywordInfo, which stacks each new plate under the last one recorded in
 * SkillInfoList. SetScrollView is called on its own to anchor the scroll panel to the dialog and
 * to route drags on the window to it.
 */
using System.Collections.Generic;
using UnityEngine;
using static Wizard.Data;

public class BattleKeywordInfoListMgr : MonoBehaviour
{
	/// <summary>
	/// Vertical gap added below the taller label of the previous plate when the next plate is
	/// stacked.
	/// </summary>
	private const float OFFSET_INFO_PLATE = 60;		
	[SerializeField]
	private UIScrollView ScrollView;	
	[SerializeField]
	private NguiObjs SkillInfo;
    /// <summary>
    /// Plates created so far, in order. The last entry is the one the next plate is placed under,
    /// and the count gives each new plate its name.
    /// </summary>
    private IList<NguiObjs> SkillInfoList = new List<NguiObjs>();

    public void SetKeywordInfos(IList<string> keywords, IList<string> currentWords)
	{
        for (var  i = 0; i < currentWords.Count; i++)
        {
            // An empty result means the word is not among the keywords, and no plate is made for
            // it.
            var word = GetKeywordDesc(currentWords[i], keywords);
            if (word != string.Empty)
            {
                AddKeywordInfo(currentWords[i],word);
            }
        } 
	}

    public void SetBuffInfos(List<string> name, IList<string> buff)
    {
        // Pairs name[i] with buff[i] by index, so buff needs at least as many entries as name.
        for (var i = 0; i < name.Count; i++)
        {
            AddKeywordInfo(name[i], buff[i]);
        }
    }
    public void AddKeywordInfo(string name, string desc)
    {
        // labels[0] holds the name and labels[1] the wrapped description; the clone is shown only
        // after it has been placed.
        var keywordInfo = Instantiate(SkillInfo);
        keywordInfo.labels[0].text = name;
        keywordInfo.labels[1].text = Global.GetConvertWrapText(keywordInfo.labels[1], desc);
        keywordInfo.transform.parent = ScrollView.transform;
        keywordInfo.transform.localScale = new Vector3(1, 1, 1);
        if (SkillInfoList.Count == 0)
        {
            // The first plate takes the template's own position.
            keywordInfo.transform.localPosition = SkillInfo.transform.localPosition;
        }
        else
        {
            var currentInfo = SkillInfoList[SkillInfoList.Count - 1];
            // Example: the previous plate sits at y=0 with labels 40 and 90 tall, so the new plate
            // goes to y = 0 - (90 + 60) = -150.
            var maxLabelSize = Mathf.Max(currentInfo.labels[0].localSize.y, currentInfo.labels[1].localSize.y);
            keywordInfo.transform.localPosition = currentInfo.transform.localPosition - new Vector3(0, maxLabelSize + OFFSET_INFO_PLATE, 0);
        }
        // Plates are named 0, 1, 2, and so on, because the count is read before the plate is
        // added.
        keywordInfo.gameObject.name = SkillInfoList.Count.ToString();
        keywordInfo.gameObject.SetActive(true);
        SkillInfoList.Add(keywordInfo);
    }

    public void SetScrollView(DialogBase dia)
    {
        var keywordScrollView = ScrollView.GetComponent<UIPanel>();
        var windowSprite = dia.WindowSprite.gameObject;
        var titleLine = dia.titleLine.gameObject;

        // The top edge sits 10 units below the title line. The bottom and left edges sit 25 units
        // inside the window sprite, and the right edge 25 units inside its right side.
        keywordScrollView.topAnchor.target = titleLine.transform;
        keywordScrollView.topAnchor.relative = 0;
        keywordScrollView.topAnchor.absolute = -10;

        keywordScrollView.bottomAnchor.target = windowSprite.transform;
        keywordScrollView.bottomAnchor.relative = 0;
        keywordScrollView.bottomAnchor.absolute = 25;

        keywordScrollView.leftAnchor.target = windowSprite.transform;
        keywordScrollView.leftAnchor.relative = 0;
        keywordScrollView.leftAnchor.absolute = 25;

        keywordScrollView.rightAnchor.target = windowSprite.transform;
        keywordScrollView.rightAnchor.relative = 1;
        keywordScrollView.rightAnchor.absolute = -25;

        // Dragging anywhere on the window sprite scrolls this list.
        var drag = windowSprite.GetComponent<UIDragScrollView>();
        drag.scrollView = ScrollView;
        // Applies the anchor settings above right away.
        keywordScrollView.UpdateAnchors();
    }

    private string GetKeywordDesc(string skill,IList<string> keywords)
    {
        var word = string.Empty;
        // IndexOf gives -1 when the skill is absent, which leaves the empty result.
        var index = keywords.IndexOf(skill);
        if (index >= 0)
        {
            // The 1-based position is padded to four digits: index 2 gives "Battle_keyword_0003".
            var key = "Battle_keyword_" + string.Format("{0:D4}",index+1);
            word = Wizard.Data.Master.BattleKeyWordDic[key];
        }
        return word;
    }
}
