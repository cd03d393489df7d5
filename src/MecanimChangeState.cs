/*
 * Switches a MecanimSceneBase to one entry of a state table when this object is clicked or
 * pressed, as the two flags choose; Start registers the NGUI handlers only when a scene is
 * assigned.
 */
using UnityEngine;

public class MecanimChangeState : MonoBehaviour {

    [SerializeField] private MecanimSceneBase m_scene;
    [SerializeField] private MecanimStateBase[] m_stateTable;
    [SerializeField] private float m_openIdx;
    [SerializeField] private bool m_onPress = false;         //押下時
    [SerializeField] private bool m_onClick = true;          //クリック時

	// Use this for initialization

    private void Start()
    {
        if (!m_scene)
        {
            print("MecanimSceneBaseをセットしてください");
            return;
        }
        
        if (m_onClick)
        {
            UIEventListener.Get(this.gameObject).onClick += OnClickFunc;
        }
        if (m_onPress)
        {
            UIEventListener.Get(this.gameObject).onPress +=OnPressFunc;
        }
    }

    void OnClickFunc(GameObject g)
    {
        // The float index is truncated, so 1.7 selects entry 1.
        m_scene.ChangeState(m_stateTable[(int)m_openIdx], false, false);
    }
    void OnPressFunc(GameObject g, bool state)
    {
        // This runs on both press and release, because the state argument is ignored.
        m_scene.ChangeState(m_stateTable[(int)m_openIdx], false, false);
    }

}
