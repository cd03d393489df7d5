/*
 * Drives a card-filter panel with clan, cost, foil and card-type buttons. OpenCardFiltering seeds
 * the current choices and highlights, ButtonActivate wires the click handlers, and each handler
 * updates one choice and repaints its buttons. The choices stay in instance fields and are read
 * back through the Get methods. The exit and confirm buttons are handed out for another component
 * to wire. Cost and clan highlighting turns off the button at the stored index, so every caller
 * repaints before it assigns the new index.
 */
using UnityEngine;
using System.Collections.Generic;

public class CardFilteringUI : UIBase
{
    [SerializeField]
    GameObject ExitButton;

    /// <summary>
    /// Clan buttons, indexed directly by clan index in ChangeClanSprite, so element 0 must be the
    /// All button and element n the button that OnSelectClanType maps to n.
    /// </summary>
    [SerializeField]
    NguiObjs Classes;
    /// <summary>
    /// Cost buttons, indexed by cost value: 0 is All, 8 is 8+, and the rest are their parsed
    /// number, so this needs at least nine entries in that order.
    /// </summary>
    [SerializeField]
    NguiObjs Costs;

    [SerializeField]
    GameObject NoFoilButton;
    [SerializeField]
    GameObject HasFoilButton;

    [SerializeField]
    GameObject UnitButton;
    [SerializeField]
    GameObject SpellButton;
    [SerializeField]
    GameObject SettingButton;

    [SerializeField]
    GameObject ConfirmButton;


    int currentClanIndex;
    int currentCostIndex;

    /// <summary>
    /// Three values are used: 0 shows both foil buttons on, -1 shows HasFoilButton off, and 1 shows
    /// NoFoilButton off. Each foil handler moves only between 0 and its own value.
    /// </summary>
    int currentFoilState; //(-1) : 호일이 없는 경우   ( 0) : 호일 필터링 포함하지 않은 경우
    /// <summary>
    /// The three card-type flags start true, and the toggle handlers keep at least one of them
    /// true.
    /// </summary>
    bool currentUnit = true;
    bool currentSpell = true;
    bool currentSetting = true;

    static Dictionary<string, int> dbw;


    /// <summary>
    /// Subscribes with +=, so calling this again adds each handler a second time and one click then
    /// runs it twice. The exit and confirm buttons are not wired here.
    /// </summary>
    public void ButtonActivate()
    {
        foreach (GameObject g in Classes.objs)
        {
            UIEventListener.Get(g).onClick += this.OnSelectClanType;
        }

        foreach (GameObject g in Costs.objs)
        {
            UIEventListener.Get(g).onClick += this.OnSelectCost;
        }

        UIEventListener.Get(HasFoilButton).onClick += this.OnSelectHasFoil;
        UIEventListener.Get(NoFoilButton).onClick += this.OnSelectNoFoil;

        UIEventListener.Get(UnitButton).onClick += this.OnSelectUnit;
        UIEventListener.Get(SpellButton).onClick += this.OnSelectSpell;
        UIEventListener.Get(SettingButton).onClick += this.OnSelectSetting;
    }

    /// <summary>
    /// Repaints before storing the new values, because ChangeCostSprite and ChangeClanSprite switch
    /// off the button at the old stored index. That clears the previous highlight before the index
    /// is replaced. The panel is then activated.
    /// </summary>
    public void OpenCardFiltering(int costIndex, int clanIndex, int foil, bool unit, bool spell, bool setting)
    {
        ChangeCostSprite(costIndex);
        ChangeClanSprite(clanIndex);
        ChangeFoilButtonSprite(foil);
        ChangeUnitButtonSprite(unit);
        ChangeSpellButtonSprite(spell);
        ChangeSettingButtonSprite(setting);

        currentCostIndex = costIndex;
        currentClanIndex = clanIndex;
        currentFoilState = foil;

        currentUnit = unit;
        currentSpell = spell;
        currentSetting = setting;

        this.gameObject.SetActive(true);
    }
    public GameObject GetExitButton()
    {
        return ExitButton;
    }
    public GameObject GetConfirmButton()
    {
        return ConfirmButton;
    }

    public int GetClanIndex()
    {
        return currentClanIndex;
    }
    public int GetCostIndex()
    {
        return currentCostIndex;
    }
    public int GetFoilState()
    {
        return currentFoilState;
    }
    public bool GetUnitState()
    {
        return currentUnit;
    }
    public bool GetSpellState()
    {
        return currentSpell;
    }
    public bool GetSettingState()
    {
        return currentSetting;
    }

    //호일 포함 버튼
    void OnSelectHasFoil(GameObject g)   
    {
        // Toggles between 0 and -1 only. When the state is 1, nothing changes and the sprites are
        // just redrawn, so both foil buttons can never be off at once.
        if(currentFoilState == 0)   //아무것도 선택하지 않았을 때 return 값이 0 (호일 포함 -1, 없음 1)
        {
            currentFoilState = -1;     //호일을 제외할 경우 
        }
        else if(currentFoilState == -1)
        {
            currentFoilState = 0;       //호일을 포함할 경우
        }
        ChangeFoilButtonSprite(currentFoilState);
    }

    //호일 없음 버튼 
    void OnSelectNoFoil(GameObject g)
    {
        // Mirror of OnSelectHasFoil on the 0/1 pair. From -1 the press is ignored.
        if (currentFoilState == 0)
        {
            currentFoilState = 1;      //호일을  봐줄경우
        }
        else if (currentFoilState == 1)
        {
            currentFoilState = 0;     //호일을 봐주지 않을 경우
        }
        ChangeFoilButtonSprite(currentFoilState);
    }

    /// <summary>
    /// Clearing a flag is refused when the other two are both false. For example, with only unit
    /// on, a press leaves it true. Turning a flag back on is always allowed.
    /// </summary>
    void OnSelectUnit(GameObject g)
    {
        if (currentUnit)
        {
            if (currentSpell || currentSetting)
            {
                currentUnit = false;
            }

        }
        else
        {
            currentUnit = true;
        }
        ChangeUnitButtonSprite(currentUnit);
    }
    void OnSelectSpell(GameObject g)
    {
        if (currentSpell)
        {
            if (currentUnit || currentSetting)
            {
                currentSpell = false;
            }

        }
        else
        {
            currentSpell = true;
        }
        ChangeSpellButtonSprite(currentSpell);
    }
    void OnSelectSetting(GameObject g)
    {
        if (currentSetting)
        {
            if (currentSpell || currentUnit)
            {
                currentSetting = false;
            }

        }
        else
        {
            currentSetting = true;
        }
        ChangeSettingButtonSprite(currentSetting);
    }


    /// <summary>
    /// The cost comes from the button's GameObject name: All gives 0, 8+ gives 8, and any other
    /// name goes to int.Parse, so "3" gives 3. A name that is not an integer makes int.Parse throw
    /// before anything changes.
    /// </summary>
    void OnSelectCost(GameObject g)
    {
        int costIndex = -1;
        if(g.name == "All")
        {
            costIndex = 0;
        }
        else if(g.name == "8+")
        {
            costIndex = 8;
        }
        else
        {
            costIndex = int.Parse(g.name);
        }

        // Must run before currentCostIndex is updated, since ChangeCostSprite uses the old value
        // to find the button to turn off.
        ChangeCostSprite(costIndex);
        currentCostIndex = costIndex;
    }


    //Clan 선택했을 때 스프라이트 바꾸기
    void OnSelectClanType(GameObject g)  //필터버튼을 눌러 가져온 클래스 타입을 가져오는 
    {                                    // 옆에 인덱스 다 0 이니까.. 그냥 이름 string 값으로 숫자 뽑아오기... ㅠㅠ
        int clanIndex = -1;

        // Maps the button name to 1–8 in the order of the Classes buttons. All gives 0, and any
        // other name leaves -1.
        switch (g.name)
        {
            case "All":
                clanIndex = 0;
                break;
            case "Royal":
                clanIndex = 1;
                break;
            case "Elf":
                clanIndex = 2;
                break;
            case "Undead":
                clanIndex = 3;
                break;
            case "Dragoon":
                clanIndex = 4;
                break;


            case "Witch":
                clanIndex = 5;
                break;
            case "Vampire":
                clanIndex = 6;
                break;
            case "Cleric":
                clanIndex = 7;
                break;
            case "Gate":
                clanIndex = 8;
                break;

            default:
                break;
        }
        ChangeClanSprite(clanIndex);
        currentClanIndex = clanIndex;
    }


    //스프라이트 보여주는거 바꾸기
    void ChangeFoilButtonSprite(int foil)
    {
        // Sprites by state: -1 shows HasFoil off and NoFoil on, 0 shows both on, and 1 (or any
        // positive value) shows HasFoil on and NoFoil off.
        if (foil < 0)// foil 선택되어있을 경우 (-1) 선택하지 않았을 경우(0)을 반환
        {
            HasFoilButton.GetComponent<UISprite>().spriteName = "btn_common_02_ss_off";
            NoFoilButton.GetComponent<UISprite>().spriteName = "btn_common_02_ss_on";
        }
        else if (foil == 0) //혹시 아무것도 클릭 아닌 경우
        {
            HasFoilButton.GetComponent<UISprite>().spriteName = "btn_common_02_ss_on";
            NoFoilButton.GetComponent<UISprite>().spriteName = "btn_common_02_ss_on";
        }
        else                    //선택 안되어있을 경우   (1) 반환
        {
            HasFoilButton.GetComponent<UISprite>().spriteName = "btn_common_02_ss_on";
            NoFoilButton.GetComponent<UISprite>().spriteName = "btn_common_02_ss_off";
        }
    }

    void ChangeUnitButtonSprite(bool unit)
    {
        if (unit)
        {
            UnitButton.GetComponent<UISprite>().spriteName = "btn_common_02_ss_on";
        }
        else
        {
            UnitButton.GetComponent<UISprite>().spriteName = "btn_common_02_ss_off";
        }
    }
    void ChangeSpellButtonSprite(bool spell)
    {
        if (spell)
        {
            SpellButton.GetComponent<UISprite>().spriteName = "btn_common_02_ss_on";
        }
        else
        {
            SpellButton.GetComponent<UISprite>().spriteName = "btn_common_02_ss_off";
        }
    }
    void ChangeSettingButtonSprite(bool setting)
    {
        if (setting)
        {
            SettingButton.GetComponent<UISprite>().spriteName = "btn_common_02_ss_on";
        }
        else
        {
            SettingButton.GetComponent<UISprite>().spriteName = "btn_common_02_ss_off";
        }
    }



    /// <summary>
    /// Turns off the button at currentCostIndex and turns on the one at activate. When both are
    /// equal, the on sprite wins because it is written second.
    /// </summary>
    void ChangeCostSprite(int activate)
    {
        UISprite current = Costs.objs[currentCostIndex].GetComponent<UISprite>();
        UISprite target = Costs.objs[activate].GetComponent<UISprite>();

        current.spriteName = "btn_cost_off";
        target.spriteName = "btn_cost_on";
    }

    void ChangeClanSprite(int activate)
    {
        UISprite current = Classes.objs[currentClanIndex].GetComponent<UISprite>();
        UISprite target = Classes.objs[activate].GetComponent<UISprite>();

        // Clan 0 uses a zero-padded sprite name and the others use the bare number. For example,
        // index 3 gives btn_class_3_s_off when left and btn_class_3_s_on when chosen.
        if( currentClanIndex == 0)
            current.spriteName = "btn_class_00_s_off";
        else
            current.spriteName = "btn_class_" + currentClanIndex.ToString() + "_s_off";

        if (activate == 0)
            target.spriteName = "btn_class_00_s_on";
        else
            target.spriteName = "btn_class_" + activate.ToString() + "_s_on";
    }
}
