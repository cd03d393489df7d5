/*
 * Creates a new GameObject carrying a FreeMatchResultAnimationAgent and gives that agent the
 * battle camera. IsEnd forwards the agent's own flag, and Destroy removes the GameObject, taking
 * the attached agent with it.
 */
using UnityEngine;
using System;
public class FreeMatchResultAnimationHandler : IResultAnimationHandler
{
	readonly GameObject m_resultAnimationAgentObj;
	readonly FreeMatchResultAnimationAgent	m_resultAnimationAgentIns;
	public FreeMatchResultAnimationHandler( BattleCamera battleCamera )
	{
		m_resultAnimationAgentObj 	= new GameObject();
		m_resultAnimationAgentIns	= m_resultAnimationAgentObj.AddComponent<FreeMatchResultAnimationAgent>();

		m_resultAnimationAgentIns.GetComponent<FreeMatchResultAnimationAgent>().SetBattleCamera(battleCamera);
	}

	public ResultAnimationAgent m_resultAnimationAgent
	{
		get { 
			return m_resultAnimationAgentIns;
		}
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
		UnityEngine.Object.Destroy(m_resultAnimationAgentObj);
	}
		
}
