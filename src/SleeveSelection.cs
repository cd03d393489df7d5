/*
 * Shows the sleeves the player owns as a scrollable list of textures and lets one be picked for a
 * deck, starting with the deck's current sleeve selected. Update runs a step counter. Step 0 waits
 * for the card manager's first load and asks it to build one object per master sleeve. Step 1
 * waits until those are built and their assets are ready, turns each owned sleeve into a texture
 * button and destroys every built object. Step 2 does nothing. The picked sleeve is read through
 * nowSelectSleeveId.
 */
using Cute;
using UnityEngine;
using Wizard;

public class SleeveSelection : UIBase
{
    [SerializeField]
    NguiObjs Objs;
    
    /// <summary>
    /// Deck id passed to GetCustomDeck_UsingDeckId; it must be set before Start runs.
    /// </summary>
    public int deckSelectIndex = 0;

    int nowSelectSleeveIndex;
    public int nowSelectSleeveId { get; private set; } //서버로 보낼 sleeve의 id
    
    int scene = 0;


    void Start()
    {
        int sleeveId = GameMgr.GetIns().GetDataMgrIns().GetCustomDeck_UsingDeckId(deckSelectIndex).GetDeckSleeveID();//카드 슬리브 아이디 가져오기
        setSleeveName(sleeveId); //덱 설정한 카드 슬리브 보여주기
        // The list root, large preview and selection marker stay hidden until step 1 has filled
        // the list.
        Objs.objs[0].SetActive(false);
        Objs.textures[0].gameObject.SetActive(false);
        Objs.objs[3].SetActive(false);
    }
    
    void Update()
    {
        switch (scene)
        {
            case 0: //씬 시작
                if (UIManager.GetInstance().isCardFirstLoadEnd())
                {
                    scene++;
                    var sleeveNum = Data.Master.SleeveList.Count;
                    UIManager.GetInstance().getUIBase_CardManager().CreateCardSleeve(gameObject, sleeveNum, false, false);
                }
                break;
            case 1: //카드 생성 완료
                if (UIManager.GetInstance().isCardCreatEnd() && UIManager.GetInstance().getUIBase_CardManager().isAssetAllReady)
                {
                    // objs is read in step with Data.Master.SleeveList, so objs[i] must belong to
                    // sleeveList[i].
                    var objs = UIManager.GetInstance().getSleeveListObjs();
                    var sleeveList = Data.Master.SleeveList;
                    var userSleeveList = Data.Load.data.user_sleeve_list;
                    var itemNum = 0;
                    var nowSelectSleeveDB = GameMgr.GetIns().GetDataMgrIns().GetCustomDeck_UsingDeckId(deckSelectIndex).GetDeckSleeveID();
                    for (int i = 0; i < sleeveList.Count; i++)//SleeveList랑 비교해서 된사람들만 텍스쳐로 넣어주자
                    {
                        var isPass = false;
                        // Linear ownership check against the user's sleeve id list; unowned
                        // sleeves get no button.
                        for (int j = 0; j < userSleeveList.Count; j++)
                        {
                            if (sleeveList[i].sleeve_id == userSleeveList[j])
                            {
                                isPass = true;
                                break;
                            }
                        }

                        if (!isPass)
                        {
                            objs[i].CardObj.gameObject.SetActive(false);
                            Destroy(objs[i].CardObj.gameObject);
                            continue;
                        }
                        
                        // Clones the template texture under the list root and copies the
                        // template's scale back, because setting transform.parent keeps world
                        // scale and so alters the local scale.
                        var texCard = Instantiate(Objs.textures[1]);
                        texCard.gameObject.SetActive(true);
                        texCard.transform.parent = Objs.objs[0].transform;
                        texCard.transform.localScale = Objs.textures[1].transform.localScale;
                        var ob = texCard.GetComponent<UIButton>();
                        // The button's name carries objs[i].ids, and the click handler parses it
                        // back instead of using i.
                        ob.name = objs[i].ids.ToString();
                        var id = sleeveList[i].sleeve_id;
                        ob.onClick.Clear();

                        // texCard, ob and id are declared inside the loop, so each handler
                        // captures its own button's values.
                        ob.onClick.Add(new EventDelegate(() =>//텍스쳐 버튼에 대해서 값 넣어가기. 
                        { //add 할때 () => <- 함수 정의 
                            GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
                            nowSelectSleeveIndex = int.Parse(ob.name);
                            nowSelectSleeveId = nowSelectSleeveIndex;
                            Objs.textures[0].mainTexture = texCard.mainTexture;
                            setSelected(texCard.transform);

                            setSleeveName(id);
                        }));

                        texCard.mainTexture =
                            Toolbox.ResourcesManager.LoadObject<Texture>(
                                Toolbox.ResourcesManager.GetAssetTypePath(string.Format("sleeve_{0}", sleeveList[i].sleeve_id),
                                    ResourcesManager.AssetLoadPathType.SleeveTexture));

                        // Preselects the deck's current sleeve. nowSelectSleeveIndex here counts
                        // the owned sleeves placed so far.
                        if (sleeveList[i].sleeve_id == nowSelectSleeveDB)//DeckManager에 기록되어있는 셀렉 슬리브. 만약 지금 슬리브이면 
                        {
                            nowSelectSleeveId = objs[i].ids;
                            nowSelectSleeveIndex = itemNum;
                            Objs.textures[0].mainTexture = texCard.mainTexture;
                            setSelected(texCard.transform);
                            setSleeveName(nowSelectSleeveDB);
                        }

                        objs[i].CardObj.gameObject.SetActive(false);
                        Destroy(objs[i].CardObj.gameObject);

                        itemNum++;
                    }

                    // Shows the list and re-lays out the table and scroll view after all buttons
                    // are added. scene then becomes 2, so this runs only once.
                    Objs.objs[0].SetActive(true);
                    Objs.textures[0].gameObject.SetActive(true);
                    Objs.objs[0].GetComponent<UITable>().Reposition();
                    Objs.objs[2].GetComponent<UIScrollView>().ResetPosition();
                    scene++;
                }
                break;
            default:
                break;
        }
    }


    /// <summary>
    /// Reparents the single marker under the chosen texture so it follows that button; only one
    /// selection is marked at a time.
    /// </summary>
    void setSelected(Transform t)
    {
        Objs.objs[3].transform.parent = t;
        Objs.objs[3].transform.localPosition = Vector3.zero;
        Objs.objs[3].transform.localScale = Vector3.one;
        Objs.objs[3].SetActive(true);
    }

    void setSleeveName(int sleeveId)
    {
        var sleeveList = Data.Master.SleeveList;
        // Looks up the sleeve's name by id in the master list and formats it into the Card_0091
        // text.
        var sleeveName = sleeveList.Find(s => s.sleeve_id == sleeveId).sleeve_name;
        var text = Data.SystemText;
        Objs.labels[0].text = text.Get("Card_0091", sleeveName);
    }
}
