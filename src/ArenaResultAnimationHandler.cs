/*
 * Hosts an ArenaResultAnimationAgent on a fresh GameObject and passes it the battle camera. IsEnd
 * reads the agent's flag, and Destroy removes the GameObject together with the agent component on
 * it.
 */
using UnityEngine;
using System;


public class ArenaResultAnimationHandler : IResultAnimationHandler
{
	readonly GameObject m_resultAnimationAgentObj;
	readonly ArenaResultAnimationAgent	m_resultAnimationAgentIns;
	public ArenaResultAnimationHandler( BattleCamera battleCamera )
	{
		m_resultAnimationAgentObj 	= new GameObject();
		m_resultAnimationAgentIns	= m_resultAnimationAgentObj.AddComponent<ArenaResultAnimationAgent>();

		m_resultAnimationAgentIns.GetComponent<ArenaResultAnimationAgent>().SetBattleCamera(battleCamera);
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
