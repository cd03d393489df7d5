/*
 * Shows a maintenance notice that slides the panel in from above and then scrolls the label across
 * in a loop. Start parks the panel 100 up and the label 1200 to the right; ShowMaintenanceLog sets
 * the text and starts RunMarquee, which repeats while isMarquee stays true.
 */
using UnityEngine;
using System.Collections;
using System;

public class MaintenanceBase : MonoBehaviour
{
    [SerializeField] UILabel MaintenanceLabel;
    public bool isMarquee;

    Vector3 defLabelPos;

    void Start()
    {
        defLabelPos = MaintenanceLabel.transform.localPosition;
        transform.gameObject.transform.localPosition = Vector3.up * 100;
        MaintenanceLabel.transform.localPosition = defLabelPos + Vector3.right * 1200;
    }

    public void ShowMaintenanceLog(DateTime mente_time)
    {
        MaintenanceLabel.text = Wizard.Data.SystemText.Get("System_0024", Wizard.ConvertTime.ToLocal(mente_time, Wizard.ConvertTime.FORMAT.TIME));
        isMarquee = true;
        StartCoroutine(RunMarquee());
    }

    IEnumerator RunMarquee()
    {
        // Scroll time grows with label width at 0.02 s per unit: a 600-wide label takes 12 s.
        float durTime = MaintenanceLabel.localSize.x * 0.02f;
        iTween.MoveTo(gameObject, iTween.Hash(
            "position", Vector3.zero,
            "time", 1f,
            "islocal", true,
            "easetype", iTween.EaseType.easeInOutExpo
            ));

        yield return new WaitForSeconds(0.5f);

        // isMarquee is checked only here, so clearing it ends the loop after the current pass.
        while (isMarquee)
        {
            MaintenanceLabel.transform.localPosition = defLabelPos + Vector3.right * 1200;
            iTween.MoveTo(MaintenanceLabel.gameObject, iTween.Hash(
                "position", new Vector3(20, -20, 0),
                "time", 0.5f,
                "islocal", true,
                "easetype", iTween.EaseType.easeOutExpo
                ));
            // This wait includes the 0.5 s slide-in, leaving the text still for about 2 s.
            yield return new WaitForSeconds(2.5f);
            iTween.MoveTo(MaintenanceLabel.gameObject, iTween.Hash(
                "x", -MaintenanceLabel.localSize.x,
                "time", durTime,
                "islocal", true,
                "easetype", iTween.EaseType.linear
                ));
            yield return new WaitForSeconds(durTime);
        }
    }
}
