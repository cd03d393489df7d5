/*
 * Shows four opt-in checkboxes in a contact dialog and turns the checked ones into query
 * parameters on a help URL. Start labels each child row of _table and wires its button to swap
 * normal and pressed sprites, so the button's normalSprite itself holds the checked state. GetUrl
 * later reads that state through IsChecked and appends the matching device values plus any
 * ErrorCode.
 */
using UnityEngine;
public class DialogSupport : MonoBehaviour {
    const string CHECK_ON = "btn_check_on";
    const string CHECK_OFF = "btn_check_off";
    const string USERID = "&userid=";
    const string APPVERSION = "&appver=";
    const string OSVERSION = "&osver=";
    const string DEVICE = "&device=";
    const string ERRORCODE = "&errorcode=";
    const string COUNTRY = "&country=";
    const string CITY = "&city=";
    enum Info{
        UserId,
        AppVersion,
        OsVersion,
        Device,
    }
    [SerializeField] UITable _table;
    GameObject[] _items;
    public string ErrorCode{ get; set; }

    // Use this for initialization
    public void Start () {

        // Text keys are taken by row order, so the table must have no more than four children or
        // text[i] runs past the array.
        string[] text = {
            "Contact_Dialog_002",
            "Contact_Dialog_003",
            "Contact_Dialog_004",
            "Contact_Dialog_005"
        };
        int num = _table.transform.childCount;
        _items = new GameObject[num];

        for(int i = 0; i < num; i++) {
            _items[i] = _table.transform.GetChild(i).gameObject;
            UIButton bt = _items[i].GetComponentInChildren<UIButton>();
            UISprite sp = _items[i].GetComponentInChildren<UISprite>();
            UILabel label = _items[i].GetComponentInChildren<UILabel>();
            label.text = Wizard.Data.SystemText.Get(text[i]);		

            bt.onClick.Add(new EventDelegate(delegate() {
                // The shown sprite decides the direction: an unchecked row gets CHECK_ON as its
                // normal sprite, and a checked one goes back to CHECK_OFF.
                if(sp.spriteName ==CHECK_OFF) {
                    bt.normalSprite = CHECK_ON;
                    bt.pressedSprite = CHECK_OFF;
                    GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_TOGGLE_ON);
                }else{
                    bt.normalSprite = CHECK_OFF;
                    bt.pressedSprite = CHECK_ON;
                    GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_TOGGLE_OFF);
                }
            }));
        }
    }

    /// <summary>
    /// Row order in _table must follow the Info enum; a row that doesn't exist counts as unchecked.
    /// </summary>
    bool IsChecked(Info info){
        if((int)info >= _items.Length){
            return false;
        }
        UIButton bt = _items[(int)info].GetComponentInChildren<UIButton>();
        return bt.normalSprite == CHECK_ON;
    }

    public string GetUrl() {

        string url = Wizard.Data.SystemText.Get("URL_0001");

        // A viewer id of 0 is left out even when the box is checked.
        if(IsChecked(Info.UserId) && Wizard.PlayerStaticData.UserViewerID != 0){
            url += USERID + Wizard.PlayerStaticData.UserViewerID;
        }
        if(IsChecked(Info.AppVersion)){
            url += APPVERSION + System.Uri.EscapeDataString(Cute.Toolbox.DeviceManager.GetAppVersionName());
        }
        if(IsChecked(Info.OsVersion)){
            url += OSVERSION + System.Uri.EscapeDataString(Cute.Toolbox.DeviceManager.GetOsVersion());
        }
        if(IsChecked(Info.Device)){
            url += DEVICE + System.Uri.EscapeDataString(Cute.Toolbox.DeviceManager.GetDeviceName());
        }

        // An empty but non-null ErrorCode still appends the bare key with no value.
        if (ErrorCode != null) {
            url += ERRORCODE + System.Uri.EscapeDataString(ErrorCode);
        }
        
        return url;
    }
}
