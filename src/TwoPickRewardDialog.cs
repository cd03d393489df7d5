/*
 * Builds the reward table by stacking rows from win 5 down to 0 inside the scroll view, placing
 * each row at the y that the previous row returned. The scroll view is then reset once on the
 * first Update.
 */
using UnityEngine;

using Wizard;
using Wizard.Scripts.Network.Data.TaskData;
using Wizard.Scripts.Network.Data.TaskData.Arena;

public class TwoPickRewardDialog : MonoBehaviour {

    [SerializeField]
    private GameObject ColumObject;

    [SerializeField]
    private UIScrollView ScrollView;
    [SerializeField]
    private UIScrollBar ScrollBar;

    private bool bResetFlg = false;

    void Awake()
    {
        var resultRewardData = Wizard.Data.TwoPickInfo.rewardInfo.rewardList;

        float posY = 0f;

        // Keys 5 down to 0 must all exist in rewardList, or SetData throws.
        for (int i = 5; i >= 0; i--)
        {
            TwoPickRewardColum colum = Instantiate(ColumObject).GetComponent<TwoPickRewardColum>();
            colum.transform.SetParent(ScrollView.transform);
            colum.transform.localScale = Vector3.one;
            colum.transform.localPosition = new Vector3(0, posY, 0);
            posY = colum.SetData(i, resultRewardData);
        }
    }

    void Update()
    {
        // Runs once, after the rows from Awake exist, so the reset sees them.
        if(bResetFlg == false)
        {
            ScrollView.ResetPosition();
            bResetFlg = true;
        }
    }
}
