/*
 * Fills the header that shows the three ways to pay for the two-pick arena: tickets, rupies and
 * crystals. Each time the object is enabled, it re-reads the first active arena entry for costs
 * and ticket count, and the player's static rupy and crystal totals, so the figures are current
 * whenever the panel is shown again. For each currency it writes a name, a held title, the held
 * amount, its unit and a cost line whose template receives the cost as its only argument.
 */
using UnityEngine;

using Wizard;
using Wizard.Scripts.Network.Data.TaskData;
using Wizard.Scripts.Network.Data.TaskData.Arena;

public class TwoPickHeadLine : MonoBehaviour
{
    [SerializeField]
    private UILabel TicketName;
    [SerializeField]
    private UILabel TicketNumTitle;
    [SerializeField]
    private UILabel TicketNum;
    [SerializeField]
    private UILabel TicketUnit;

    [SerializeField]
    private UILabel TicketCost;

    [SerializeField]
    private UILabel RupyName;
    [SerializeField]
    private UILabel RupyNumTitle;
    [SerializeField]
    private UILabel RupyNum;
    [SerializeField]
    private UILabel RupyUnit;

    [SerializeField]
    private UILabel RupyCost;

    [SerializeField]
    private UILabel CrystalName;
    [SerializeField]
    private UILabel CrystalNumTitle;
    [SerializeField]
    private UILabel CrystalNum;
    [SerializeField]
    private UILabel CrystalUnit;

    [SerializeField]
    private UILabel CrystalCost;

    private void OnEnable()
    {
        // Costs come from the first arena entry only; an empty dataArray throws here.
        int ticketCost = Wizard.Data.ArenaActiveList.dataArray[0].ticketCost;
        int rupyCost = Wizard.Data.ArenaActiveList.dataArray[0].rupyCost;
        int crystalCost = Wizard.Data.ArenaActiveList.dataArray[0].cost;

        SystemText text = Data.SystemText;

        ///////////////////// TICKET /////////////////////
        TicketName.text = text.Get("Common_0114");
        TicketNumTitle.text = text.Get("Shop_0044");
        TicketNum.text = Data.ArenaActiveList.dataArray[0].ticketNum.ToString();
        TicketUnit.text = text.Get("Common_0117");
        TicketCost.text = text.Get("Arena_0045", new string[] { ticketCost.ToString() });

        ///////////////////// RUPY /////////////////////
        RupyName.text = text.Get("Common_0115");
        RupyNumTitle.text = text.Get("Shop_0044");
        RupyNum.text = PlayerStaticData.UserRupyCount.ToString();
        RupyUnit.text = text.Get("Common_0120");
        RupyCost.text = text.Get("Arena_0047", new string[] { rupyCost.ToString() });

        ///////////////////// CRYSTAL /////////////////////
        CrystalName.text = text.Get("Common_0201");
        CrystalNumTitle.text = text.Get("Shop_0044");
        CrystalNum.text = PlayerStaticData.UserCrystalCount.ToString();
        CrystalUnit.text = text.Get("Common_0116");
        CrystalCost.text = text.Get("Arena_0046", new string[] { crystalCost.ToString() });
    }
}
