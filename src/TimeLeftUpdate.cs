/*
 * Writes a mail's remaining reward claim time into a label whenever UpdateTime is called, or a
 * fixed system text when the limit type is not 1.
 */
using UnityEngine;
using Wizard;

public class TimeLeftUpdate : MonoBehaviour
{
    /// <summary>
    /// なんらかの方法でセットされるときはここにセットされる
    /// </summary>
    [System.NonSerialized]
    public MailData mailData;

    [SerializeField]
    private UILabel timeLeft;

    public void UpdateTime()
    {
        if (mailData == null)
        {
            // The label keeps its previous text until mailData is set.
            return;
        }

        var sysText = Data.SystemText;

        if (mailData.limit_type == 1)
        {
            timeLeft.text = Mail.GetTimeLeft(mailData.reward_limit_time);
        }
        else
        {
            timeLeft.text = sysText.Get("Mail_0030");
        }
    }
}
