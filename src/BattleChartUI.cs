/*
 * Builds a row of match cells by cloning a template cell, then shows each match as won, lost or
 * empty and moves one shared selector over the current match. Create must run first, from Start or
 * by hand; SetMatch and SetCurrent do nothing until it sets m_isCreated, and Destroy removes the
 * clones and clears that flag. The template and the selector stay hidden afterwards, so only the
 * clones are drawn as cells.
 */
using UnityEngine;

public class BattleChartUI : MonoBehaviour {

    [System.Serializable]
    private class MatchStruct{
        [SerializeField] public GameObject Parent = null;
        [SerializeField] public UILabel MatchCount = null;
        [SerializeField] public UISprite Orb = null;
        [SerializeField] public UISprite Result = null;
    }

    [System.Serializable]
    private class SelecterStruct{
        [SerializeField] public GameObject Parent = null;
        [SerializeField] public UILabel MatchCount = null;
    }

    [SerializeField] private MatchStruct m_matchOriginal = null;
    /// <summary>
    /// The selector is a single object that is moved between cells, never cloned.
    /// </summary>
    [SerializeField] private SelecterStruct m_selecterOriginal = null;

    [SerializeField] private bool m_isCreateOnStart = true;
    /// <summary>
    /// Read only by Create, so a new value changes the row only when Create runs again.
    /// </summary>
    [SerializeField] private int m_matchCount = 3;
    [SerializeField] private float m_cellWidth = 120f;

    public int MatchCount {
        get { return m_matchCount; }
        set { m_matchCount = value; }
    }

    public float CellWidth {
        get { return m_cellWidth; }
        set { m_cellWidth = value; }
    }

    public enum eRESULT{
        EMPTY,
        WIN,
        LOSE
    }

    private const string SPRITE_NAME_ORB_WIN = "orb_win";
    private const string SPRITE_NAME_ORB_LOSE = "orb_lose";
    private const string SPRITE_NAME_ORB_EMPTY = "orb_empty";

    private const string SPRITE_NAME_RESULT_WIN = "result_win";
    private const string SPRITE_NAME_RESULT_LOSE = "result_lose";

    /// <summary>
    /// One entry per cloned cell, indexed from 0 by the match number given to SetMatch and
    /// SetCurrent; null before Create and after Destroy.
    /// </summary>
    private MatchStruct[] m_matchArray = null;
    private bool m_isCreated = false;

    public void Create() {
        // Clears any earlier row first, so a second Create does not leave old clones behind.
        Destroy();

        m_matchArray = new MatchStruct[MatchCount];

        // Cells step right from the template's local position: with x 0 and a cell width of 120,
        // three cells sit at 0, 120 and 240.
        Vector3 position = m_matchOriginal.Parent.transform.localPosition;

        //生成する為にもとほとなるオブジェクトをアクティブにする
        m_matchOriginal.Parent.SetActive(true);

        for (int matchIndex = 0; matchIndex < m_matchArray.Length; ++matchIndex) {
            MatchStruct match = (m_matchArray[matchIndex] = new MatchStruct());

            // Instantiate copies the active state, which is why the template is switched on above.
            match.Parent = GameObject.Instantiate(m_matchOriginal.Parent);
            match.Parent.transform.parent = m_matchOriginal.Parent.transform.parent;

            match.Parent.transform.localPosition = position;
            match.Parent.transform.localRotation = m_matchOriginal.Parent.transform.localRotation;
            match.Parent.transform.localScale = m_matchOriginal.Parent.transform.localScale;

            // The clone's parts are found by the template parts' names because the serialized
            // references still point at the template's own children.
            match.MatchCount = FindChildFromName<UILabel>(match.Parent, m_matchOriginal.MatchCount.name);
            match.Orb = FindChildFromName<UISprite>(match.Parent, m_matchOriginal.Orb.name);
            match.Result = FindChildFromName<UISprite>(match.Parent, m_matchOriginal.Result.name);

            match.MatchCount.text = Wizard.Data.SystemText.Get("Battle_0209", (matchIndex + 1).ToString());

            position.x += m_cellWidth;
        }

        //オリジナルを非アクティブに戻す
        m_matchOriginal.Parent.SetActive(false);
        m_selecterOriginal.Parent.SetActive(false);

        m_isCreated = true;

    }

    public void SetMatch(int matchNum, eRESULT result) {

        if (!m_isCreated) {
            return;
        }

        var match = m_matchArray[matchNum];

        switch (result) {
            case eRESULT.EMPTY:
                match.Orb.spriteName = SPRITE_NAME_ORB_EMPTY;
                match.Result.spriteName = string.Empty;
                break;

            case eRESULT.WIN:
                match.Orb.spriteName = SPRITE_NAME_ORB_WIN;
                match.Result.spriteName = SPRITE_NAME_RESULT_WIN;
                break;

            case eRESULT.LOSE:
                match.Orb.spriteName = SPRITE_NAME_ORB_LOSE;
                match.Result.spriteName = SPRITE_NAME_RESULT_LOSE;
                break;
        }

    }

    public void SetCurrent(int matchNum) {

        if (!m_isCreated) {
            return;
        }

        //セレクターを非表示
        m_selecterOriginal.Parent.SetActive(false);

        //現在戦ってるマッチまでの情報をいじる
        for (int matchIndex = 0; matchIndex < m_matchArray.Length; ++matchIndex) {

            var match = m_matchArray[matchIndex];

            // Example with three cells and matchNum 1: cell 0 keeps its result, the selector sits
            // over cell 1 with that cell's label and result hidden, and cells 1 and 2 are reset to
            // empty. A matchNum outside the row leaves the selector hidden.
            bool isCurrent = (matchIndex == matchNum);

            if (isCurrent) {

                m_selecterOriginal.MatchCount.text = Wizard.Data.SystemText.Get("Battle_0209", (matchIndex+1).ToString());
                m_selecterOriginal.Parent.SetActive(true);

                // Only the world x comes from the cell, so the selector keeps its own height and
                // depth.
                Vector3 selecterPosition = m_selecterOriginal.Parent.transform.position;
                selecterPosition.x = match.Parent.transform.position.x;
                m_selecterOriginal.Parent.transform.position = selecterPosition;
            }

            match.MatchCount.gameObject.SetActive(!isCurrent);
            match.Result.gameObject.SetActive(!isCurrent);
                        
            // Earlier matches keep the results set before; the current match and all later ones
            // are cleared.
            if (matchIndex >= matchNum) {
                SetMatch(matchIndex, eRESULT.EMPTY);
            }
        }
    }

    public void Destroy() {

        // With no cells this only resets the flag, so Create can call it unconditionally.
        if (m_matchArray != null) {

            for (int matchIndex = 0; matchIndex < m_matchArray.Length; ++matchIndex) {
                if (m_matchArray[matchIndex].Parent != null) {
                    GameObject.Destroy(m_matchArray[matchIndex].Parent);
                }
            }

            m_matchArray = null;
        }

        m_isCreated = false;
    }
                
    private T FindChildFromName<T>(GameObject parent, string name) {
        // FindChild searches under the parent's transform by name, and the component is read from
        // the child it finds.
        return parent.transform.FindChild(name).GetComponent<T>();
        
    }

    // Use this for initialization
    void Start () {
        // With this flag off, another script must call Create before SetMatch or SetCurrent have
        // any effect.
        if (m_isCreateOnStart) {
            Create();
        }
    }
}
