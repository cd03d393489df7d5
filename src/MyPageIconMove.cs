/*
 * Animates a set of menu icons sliding in when the my-page menu opens, either as a plain list
 * (Default) or as a fanned row of tilted cards (Card), and can also slide and fade in extra
 * buttons. initMove resets the state machine to Start and, unless Movement is None, parks the
 * icons off-screen. Once the my-page scene value exceeds 1, Update steps through Start, Move,
 * Color and End via UpdateDefault or UpdateCard. In Card mode, End keeps each icon swaying with a
 * random phase and direction and adds a spin to a clicked icon. StopMove jumps straight to End.
 */
using UnityEngine;

public class MyPageIconMove : MonoBehaviour
{
    private const float RANDOM_TIMER_RANGE = 0.3f;

    private const float ORIGINAL_POS_X = -22100f;

    private const float COLOR_TIME = 0.6f;

    private const float DEFAULT_ORIGINAL_POS_X = -100f;

    private const float START_WAIT_TIMER = 0.05f;

    private const float DEFAULT_POS_X = -155f;

    private const float DEFAULT_TIME = 0.3f;

    private const float DEFAULT_DELAY_FACTOR = 0.01f;

    private const float CARD_ORIGINAL_POS_X = -1000f;

    private const float CARD_POS_X_BASE = -155f;

    private const float CARD_DELAY_FACTOR = 0.03f;

    private const float CARD_TIME_MOTION = 0.0001f;

    private const float CARD_TIME_BASE = 0.2f;

    private const float CARD_TIME_FACTOR = 0.03f;

    [SerializeField]
    private GameObject[] Icons;

    [SerializeField]
    private GameObject[] OtherBtns;

    /// <summary>
    /// Start fills this list with each extra button's resting position. FadeInOtherBtns reads it in
    /// step with OtherBtns, so Start must have run first.
    /// </summary>
    private System.Collections.Generic.IList<Vector3> OtherBtnPosList = new System.Collections.Generic.List<Vector3>();

    [System.NonSerialized]
    public MyPageIconMove.Movement Move;

    private float ClickRotateTimeTotal;

    private float ClickRotateTime;

    /// <summary>
    /// Kept as a float and compared against the float-cast loop index in UpdateCard.
    /// </summary>
    private float ClickIndex;

    private bool IsCutCardMotion;

    private MyPageIconMove.State state;

    private float timer;

    /// <summary>
    /// Tilt, y and x tables are chosen by icon count: exactly two icons use the _2 tables, and any
    /// other count uses the three-entry _3 tables.
    /// </summary>
    private static readonly float[] ANGLES_3 = new float[]
    {
        5f,
        0f,
        -5f
    };

    private static readonly float[] ANGLES_2 = new float[]
    {
        5f,
        -5f
    };

    private static readonly float[] CARD_POS_Y_3 = new float[]
    {
        -30f,
        -10f,
        -30f
    };

    private static readonly float[] CARD_POS_Y_2 = new float[]
    {
        -30f,
        -30f
    };

    private static readonly float[] CARD_POS_X_3 = new float[]
    {
        -604f,
        -234f,
        134f
    };

    public static readonly float[] CARD_POS_X_2 = new float[]
    {
        -440f,
        -30f
    };

    private const float CARD_TIME_RANGE = 0.03f;

    private float[] RandomTimer;

    private int[] RandomDir;

    private const float RANDOM_FACTOR = 5f;

    private UIPanel[] panels;

    private const float ALPHA_FACTOR = 4f;

    private void Start()
    {
        for (int i = 0; i < this.OtherBtns.Length; i++)
        {
            this.OtherBtnPosList.Add(this.OtherBtns[i].transform.localPosition);
        }
    }

    public void initMove(bool isCutCardMotion)
    {
        this.state = MyPageIconMove.State.Start;
        this.timer = 0f;
        this.IsCutCardMotion = isCutCardMotion;
        // panels are cached once, on the first initMove, so every icon needs a UIPanel whose alpha
        // the fade drives.
        if (this.panels == null)
        {
            this.panels = new UIPanel[this.Icons.Length];
            for (int i = 0; i < this.Icons.Length; i++)
            {
                GameObject icon = this.Icons[i];
                this.panels[i] = icon.GetComponent<UIPanel>();
            }
        }
        // With Movement.None the icons keep their positions; otherwise they are moved far left and
        // their running tweens are stopped.
        if (this.Move != MyPageIconMove.Movement.None)
        {
            for (int j = 0; j < this.Icons.Length; j++)
            {
                GameObject icon = this.Icons[j];
                Vector3 localPosition = icon.transform.localPosition;
                localPosition.x = -22100f;
                icon.transform.localPosition = localPosition;
                iTween.Stop(icon);
            }
        }
        // A cut card motion skips the extra buttons' entrance entirely.
        if (!isCutCardMotion && this.OtherBtns.Length > 0)
        {
            base.Invoke("FadeInOtherBtns", 0.01f);
        }
    }

    private void FadeInOtherBtns()
    {
        for (int i = 0; i < this.OtherBtns.Length; i++)
        {
            // Each button starts 100 units left of its rest position and eases back over 0.3 s.
            // Its alpha snaps to 0 and fades to 1 over 0.2 s, with the same stagger of i * 0.02 +
            // 0.01 s, so the third button (i = 2) waits 0.05 s.
            this.OtherBtns[i].transform.localPosition = this.OtherBtnPosList[i] + Vector3.left * 100f;
            iTween.Stop(this.OtherBtns[i]);
            iTween.MoveTo(this.OtherBtns[i].gameObject, iTween.Hash(new object[]
            {
                "position",
                this.OtherBtnPosList[i],
                "time",
                0.3f,
                "delay",
                (float)i * 0.02f + 0.01f,
                "islocal",
                true,
                "easetype",
                iTween.EaseType.easeOutExpo
            }));
            TweenAlpha.Begin(this.OtherBtns[i], 0f, 0f);
            TweenAlpha.Begin(this.OtherBtns[i], 0.2f, 1f).delay = (float)i * 0.02f + 0.01f;
        }
    }

    private void Update()
    {
        if (MyPageUINew.GetInstance().getScene() <= 1)
        {
            return;
        }
        switch (this.Move)
        {
            case MyPageIconMove.Movement.Default:
                this.UpdateDefault();
                break;
            case MyPageIconMove.Movement.Card:
                this.UpdateCard();
                break;
        }
    }

    private void UpdateDefault()
    {
        switch (this.state)
        {
            case MyPageIconMove.State.Start:
                this.timer += Time.deltaTime;
                // Each frame in Start re-pins the icons at x = -100 with alpha 0 until 0.05 s have
                // passed.
                for (int i = 0; i < this.Icons.Length; i++)
                {
                    GameObject icon = this.Icons[i];
                    Vector3 localPosition = icon.transform.localPosition;
                    localPosition.x = -100f;
                    icon.transform.localPosition = localPosition;
                }
                for (int j = 0; j < this.Icons.Length; j++)
                {
                    this.panels[j].alpha = 0f;
                }
                if (this.timer >= 0.05f)
                {
                    // Advancing with state++ depends on the declaration order of State.
                    this.state++;
                }
                break;
            case MyPageIconMove.State.Move:
                // Move lasts a single frame: it launches one tween per icon, staggered by 0.01 s,
                // and advances.
                for (int k = 0; k < this.Icons.Length; k++)
                {
                    GameObject icon = this.Icons[k];
                    iTween.MoveTo(icon, iTween.Hash(new object[]
                    {
                        "x",
                        -155f,
                        "time",
                        0.3f,
                        "delay",
                        (float)k * 0.01f,
                        "islocal",
                        true,
                        "easetype",
                        iTween.EaseType.easeOutExpo
                    }));
                }
                this.state++;
                break;
            case MyPageIconMove.State.Color:
                // The timer is not reset after Start, so the 0.6 s counts from initMove. Alpha
                // rises by 4 per second and reaches 1 after 0.25 s.
                this.timer += Time.deltaTime;
                this.colorChange(false);
                if (this.timer >= 0.6f)
                {
                    this.state++;
                    this.timer = 0f;
                }
                break;
            case MyPageIconMove.State.End:
                break;
            default:
                return;
        }
    }

    private void UpdateCard()
    {
        float[] angles = (this.Icons.Length != 2) ? MyPageIconMove.ANGLES_3 : MyPageIconMove.ANGLES_2;
        switch (this.state)
        {
            case MyPageIconMove.State.Start:
                this.ClickRotateTime = 0f;
                {
                    // Card mode pins each icon at x = -1000 with its table y and z tilt, so the
                    // icons enter already fanned.
                    float[] posY = (this.Icons.Length != 2) ? MyPageIconMove.CARD_POS_Y_3 : MyPageIconMove.CARD_POS_Y_2;
                    this.timer += Time.deltaTime;
                    for (int i = 0; i < this.Icons.Length; i++)
                    {
                        GameObject icon = this.Icons[i];
                        Vector3 localPosition = icon.transform.localPosition;
                        localPosition.x = -1000f;
                        float y = 0f;
                        if (this.Move == MyPageIconMove.Movement.Card && i < posY.Length)
                        {
                            y = posY[i];
                        }
                        localPosition.y = y;
                        icon.transform.localPosition = localPosition;
                        icon.transform.localEulerAngles = new Vector3(0f, 0f, angles[i]);
                    }
                    for (int j = 0; j < this.Icons.Length; j++)
                    {
                        this.panels[j].alpha = 0f;
                    }
                    if (this.timer >= 0.05f)
                    {
                        this.state++;
                    }
                    break;
                }
            case MyPageIconMove.State.Move:
                {
                    float[] posX = (this.Icons.Length != 2) ? MyPageIconMove.CARD_POS_X_3 : MyPageIconMove.CARD_POS_X_2;
                    for (int k = 0; k < this.Icons.Length; k++)
                    {
                        float x = -155f;
                        if (this.Move == MyPageIconMove.Movement.Card && k < posX.Length)
                        {
                            x = posX[k];
                        }
                        GameObject icon = this.Icons[k];
                        iTween.MoveTo(icon, iTween.Hash(new object[]
                        {
                            "x",
                            x,
                            "time",
                            (!this.IsCutCardMotion) ? (0.2f + (float)k * 0.03f) : 0.0001f,
                            "delay",
                            (float)k * 0.03f,
                            "islocal",
                            true,
                            "easetype",
                            iTween.EaseType.easeOutExpo
                        }));
                    }
                    if (!this.IsCutCardMotion)
                    {
                        GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_SWITCH_MENU_CARD);
                    }
                    this.state++;
                    break;
                }
            case MyPageIconMove.State.Color:
                this.timer += Time.deltaTime;
                this.colorChange(false);
                if (this.timer >= 0.6f)
                {
                    // Forces full opacity and seeds the sway arrays that End reads every frame.
                    this.colorChange(true);
                    this.state++;
                    this.timer = 0f;
                    this.InitRandom();
                }
                break;
            case MyPageIconMove.State.End:
                {
                    for (int l = 0; l < this.Icons.Length; l++)
                    {
                        float clickAngle = 0f;
                        if ((float)l == this.ClickIndex && this.ClickRotateTime > 0f)
                        {
                            this.ClickRotateTime -= Time.deltaTime;
                            if (this.ClickRotateTime < 0f)
                            {
                                this.ClickRotateTime = 0f;
                            }
                            // Progress t runs from 0 to 1 over ClickRotateTimeTotal and is eased
                            // as 1 - (t - 1)^4. At t = 0.5 that is 0.9375, so the icon has turned
                            // 675° of its 720°.
                            float progress = (this.ClickRotateTimeTotal - this.ClickRotateTime) / this.ClickRotateTimeTotal;
                            progress -= 1f;
                            progress = -(progress * progress * progress * progress - 1f);
                            clickAngle = 720f * progress;
                        }
                        // RandomTimer starts negative, so each icon starts swaying after its own
                        // delay of up to 0.3 s.
                        this.RandomTimer[l] = this.RandomTimer[l] + Time.deltaTime;
                        if (this.RandomTimer[l] >= 0f)
                        {
                            GameObject icon = this.Icons[l];
                            // The y angle is the click spin plus ±5 * sin(t / 2) degrees; the z
                            // angle is the table tilt plus ±sin(t) degrees, with the sign set by
                            // RandomDir.
                            icon.transform.localEulerAngles = new Vector3(0f, clickAngle + (float)this.RandomDir[l] * 5f * Mathf.Sin(this.RandomTimer[l] / 2f), angles[l] + (float)this.RandomDir[l] * Mathf.Sin(this.RandomTimer[l]));
                        }
                    }
                    break;
                }
            default:
                return;
        }
    }

    private void colorChange(bool isForceOpacity = false)
    {
        for (int i = 0; i < this.Icons.Length; i++)
        {
            // Icons below full opacity fade in at 4 per second; isForceOpacity sets every panel to
            // 1 at once.
            if (this.panels[i].alpha < 1f && !isForceOpacity)
            {
                float alpha = this.panels[i].alpha;
                alpha += Time.deltaTime * 4f;
                if (alpha >= 1f)
                {
                    alpha = 1f;
                }
                this.panels[i].alpha = alpha;
            }
            else
            {
                this.panels[i].alpha = 1f;
            }
        }
    }

    public void OnClicked(int i)
    {
        // Starts a one-second, 720° spin on icon i, which UpdateCard plays only while the state is
        // End.
        this.ClickRotateTimeTotal = 1f;
        this.ClickRotateTime = this.ClickRotateTimeTotal;
        this.ClickIndex = (float)i;
        GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_MENU_CARD);
    }

    public void StopMove()
    {
        this.state = MyPageIconMove.State.End;
        for (int i = 0; i < this.Icons.Length; i++)
        {
            GameObject icon = this.Icons[i];
            iTween.Stop(icon);
        }
        // End needs RandomDir and RandomTimer, so StopMove seeds them here.
        this.InitRandom();
    }

    private void InitRandom()
    {
        this.RandomDir = new int[this.Icons.Length];
        this.RandomTimer = new float[this.Icons.Length];
        for (int i = 0; i < this.Icons.Length; i++)
        {
            // Each icon sways in a random direction, -1 or 1.
            this.RandomDir[i] = ((UnityEngine.Random.value <= 0.5) ? -1 : 1);
            this.RandomTimer[i] = UnityEngine.Random.Range(-0.3f, 0f);
        }
    }

    /// <summary>
    /// Default runs UpdateDefault and Card runs UpdateCard; None runs neither and leaves the icons
    /// unparked in initMove.
    /// </summary>
    public enum Movement
    {

        Default,

        Card,

        None
    }

    public enum State
    {

        Start,

        Move,

        Color,

        End
    }
}
