/*
 * Creates and owns a new GameObject hosting a RoomMatchResultAnimationAgent, passes the battle
 * camera to it at construction, and exposes the agent and its IsEnd flag. Destroy removes that
 * GameObject together with the agent.
 */
using UnityEngine;
using static Wizard.Data;

public class RoomMatchResultAnimationHandler : IResultAnimationHandler
{
    private readonly GameObject m_resultAnimationAgentObj;
    private readonly RoomMatchResultAnimationAgent m_resultAnimationAgentIns;

    public RoomMatchResultAnimationHandler(BattleCamera battleCamera)
    {
        this.m_resultAnimationAgentObj = new GameObject();
        this.m_resultAnimationAgentIns = this.m_resultAnimationAgentObj.AddComponent<RoomMatchResultAnimationAgent>();

        this.m_resultAnimationAgentIns.GetComponent<RoomMatchResultAnimationAgent>().SetBattleCamera(battleCamera);
    }

    public ResultAnimationAgent m_resultAnimationAgent
    {
        get { return m_resultAnimationAgentIns; }
    }
    public bool IsEnd
    {
        get
        {
            return m_resultAnimationAgentIns.IsEnd;
        }
    }

    public void Destroy()
    {
        // Destroying the host object also stops any coroutine started on the agent.
        UnityEngine.GameObject.Destroy(this.m_resultAnimationAgentObj);
    }
}
