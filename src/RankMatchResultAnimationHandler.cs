/*
 * Creates a RankMatchResultAnimationAgent on a new, separate GameObject and gives it the battle
 * camera. It exposes the agent and its IsEnd flag, and its Destroy removes that GameObject.
 */
using UnityEngine;

/// <summary>
/// ランクマッチ用のResultAnimationの取り回し
/// </summary>
public class RankMatchResultAnimationHandler : IResultAnimationHandler
{
    // リザルトAnimationを持ったGameObject
    private readonly GameObject m_resultAnimationAgentObj;

    // ResultAnimationAgent
    private readonly RankMatchResultAnimationAgent m_resultAnimationAgentIns;

    public RankMatchResultAnimationHandler(BattleCamera battleCamera)
    {
        // 自身のGameObjectに取り付けると、Destroyされるので別のObjectを用いる
        m_resultAnimationAgentObj = new GameObject();
        m_resultAnimationAgentIns = m_resultAnimationAgentObj.AddComponent<RankMatchResultAnimationAgent>();

        // The GameObject is new and has only the one agent, so GetComponent returns the component
        // just added and the camera goes to m_resultAnimationAgentIns.
        m_resultAnimationAgentIns.GetComponent<RankMatchResultAnimationAgent>().SetBattleCamera(battleCamera);
    }

    /// <summary>
    /// リザルトアニメーションのエージェントへのポインタ
    /// </summary>
    public ResultAnimationAgent m_resultAnimationAgent { get { return m_resultAnimationAgentIns; } }

    /// <summary>
    /// アニメーション完了判定
    /// </summary>
    public bool IsEnd { get { return m_resultAnimationAgentIns.IsEnd; } }

    /// <summary>
    /// 自分自身を破棄する
    /// </summary>
    public void Destroy()
    {
        Object.Destroy(m_resultAnimationAgentObj);
    }
}
