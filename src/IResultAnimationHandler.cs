/*
 * Defines how a result animation is hosted and polled for completion.
 * PracticeResultAnimationHandler creates a new GameObject, attaches a PracticeResultAnimationAgent
 * and passes it the battle camera. It forwards IsEnd to that agent, and destroying the GameObject
 * removes the agent with it.
 */
using UnityEngine;

public interface IResultAnimationHandler
{
    ResultAnimationAgent m_resultAnimationAgent { get; }

    // trueで、アニメーションは終了済
    bool IsEnd { get; }

    // アニメーションを実行するゲームオブジェクトを破棄する
    // ただし、破棄したからといってアニメーションが停止するわけではない
    void Destroy();
}

// プラクティスの終了演出を用意しているクラス
public class PracticeResultAnimationHandler : IResultAnimationHandler
{
    private readonly GameObject m_resultAnimationAgentObj;
    private readonly PracticeResultAnimationAgent m_resultAnimationAgentIns;

    public PracticeResultAnimationHandler(BattleCamera battleCamera)
    {
        // This GameObject belongs to the handler and is removed only through Destroy.
        m_resultAnimationAgentObj = new GameObject();
        m_resultAnimationAgentIns = m_resultAnimationAgentObj.AddComponent<PracticeResultAnimationAgent>();
        m_resultAnimationAgentIns.GetComponent<PracticeResultAnimationAgent>().SetBattleCamera(battleCamera);
    }

    #region members

    public ResultAnimationAgent m_resultAnimationAgent
    { get { return m_resultAnimationAgentIns; } }

    public bool IsEnd
    { get { return m_resultAnimationAgentIns.IsEnd; } }

    public void Destroy()
    { UnityEngine.Object.Destroy(m_resultAnimationAgentObj); }

    #endregion
}
