/*
 * Lets the user tilt a card model by dragging it and open or close a detail window by tapping.
 * Start creates the window from a prefab and hooks up the NGUI touch listeners. A drag records the
 * card's viewport position at its start and tilts the card by how far the pointer has moved. On
 * release the card tweens back to zero rotation, and Update then snaps it exactly flat.
 */
using UnityEngine;
using System.Xml.Serialization;

public class MyPageCardDetail : MonoBehaviour {

    [SerializeField]
    private GameObject prefabCardDetailWindow;

    [SerializeField]
    private GameObject m_CardObj;

    [SerializeField]
    private UIEventListener m_TouchEventListener;

    [SerializeField]
    private UIEventListener _touchColliderBG;

    /// <summary>
    /// Turns the viewport offset into degrees: a pointer offset of 0.2 viewport width gives diff.x
    /// 0.2, which becomes 10 degrees around Y.
    /// </summary>
    [SerializeField]
    private float CARD_ROTATION = 50f;

    private Vector3 m_CardViewPortPoint = Vector3.zero;

    private bool m_IsDrag;

    public CardDetailWindow CardDetailWindow { get; private set; }

    public bool IsCardObjRotateTween { get; private set; }

    void Start() {

        CardDetailWindow = NGUITools.AddChild(gameObject, prefabCardDetailWindow).GetComponent<CardDetailWindow>();

        SetTouchEvent();
    }

    void Update() {

        if (IsCardObjRotateTween)
        {
            var angle = m_CardObj.transform.localEulerAngles;
    
            // Once the tween has brought the angles close to zero, stop it and zero the rotation
            // so the card ends exactly flat.
            if (angle.magnitude < 3f)
            {
                ResetAngleCardObj();

                IsCardObjRotateTween = false;
            }
        }
    }

    public void UpdateCardData(int cardId) {
        CardDetailWindow.UpdateCardDetail(cardId);
    }

    public void ResetAngleCardObj() {

        iTween.Stop(m_CardObj);

        m_CardObj.transform.localEulerAngles = Vector3.zero;
    }

    #region Touch Event

    void SetTouchEvent() {

        _touchColliderBG.onClick += OnClickBG;

        m_TouchEventListener.onClick += OnClick;
        m_TouchEventListener.onDrag += OnDrag;

        m_TouchEventListener.onDragStart += OnDragStart;
        m_TouchEventListener.onDragEnd += OnDragEnd;
    }

    void OnClickBG(GameObject gameObj) {
        //詳細情報を表示してたら非表示にする
        if (CardDetailWindow.IsShow()) CardDetailWindow.Hide(true);
    }

    void OnClick(GameObject gameObj) {

        //詳細情報を表示してたら非表示にする
        if (CardDetailWindow.IsShow()) CardDetailWindow.Hide(true);
        //表示してなかったら表示させる
        else CardDetailWindow.Show();
    }

    void OnDrag(GameObject g, Vector2 delta) {

        // Ignores drag events that arrive without a drag start first, since the start viewport
        // point would not be recorded.
        if (!m_IsDrag) return;

        var diff = m_CardViewPortPoint - UICamera.currentCamera.ScreenToViewportPoint(UICamera.lastEventPosition);
        // The vertical offset tilts the card around X and the horizontal offset around Y, both
        // scaled by CARD_ROTATION.
        m_CardObj.transform.localEulerAngles = new Vector3(-diff.y, diff.x, 0) * CARD_ROTATION;
    }

    void OnDragStart(GameObject gameObj) {
        var tween = m_CardObj.GetComponent<iTween>();
        // Pauses any running return tween so it does not fight the manual rotation.
        if (null != tween) tween.enabled = false;

        //Startのタイミングで初期のビューポイントを記録しておく
        m_CardViewPortPoint = UICamera.currentCamera.WorldToViewportPoint(m_CardObj.transform.position);
        m_IsDrag = true;
    }

    void OnDragEnd(GameObject gameObj) {
         
        var tween = m_CardObj.GetComponent<iTween>();
        if (null != tween) tween.enabled = true;

        // Tells Update to watch for the return tween to finish.
        IsCardObjRotateTween = true;

        iTween.RotateTo(m_CardObj, iTween.Hash("rotation", Vector3.zero, "islocal", true, "time", 0.5f));

        m_IsDrag = false;
    }

    void OnApplicationPause(bool paused)
    {
        // On resume, zeroes the card so it is not left tilted partway through a tween.
        if(!paused)
        {
            ResetAngleCardObj();
        }
    }
    #endregion
}
