/*
 * When a GameMgr instance exists, this activates the object and hands it to the effect manager,
 * passing the isBattle and isField flags.
 */
using UnityEngine;

public class EffectSetUp : MonoBehaviour
{

    public bool isBattle = false;
    public bool isField = false;

    private void Start()
    {
        if(GameMgr.GetIns() != null)
        {
            base.gameObject.SetActive(true);
            GameMgr.GetIns().GetEffectMgrIns().SetUIParticleShader(base.gameObject,null,isBattle,isField);
        }
    }
}
