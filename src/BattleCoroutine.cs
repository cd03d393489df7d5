/*
 * BattleCoroutine is a lazily created singleton that lets code without a MonoBehaviour start and
 * stop coroutines on a component it adds to its own GameObject.
 */
using UnityEngine;
using System.Collections;

public class BattleCoroutine
{
	private static BattleCoroutine m_instance = null;
	static GameObject m_battleCoroutineObject;

	private class BattleCoroutineBehaviour : MonoBehaviour
	{
	}

	static public BattleCoroutine GetInstance()
	{
		if( m_instance == null )
		{
			m_instance = new BattleCoroutine();
		}

		// The GameObject is recreated if it has been destroyed, so call GetInstance before each
		// StartCoroutine or StopCoroutine call.
		if( m_battleCoroutineObject == null )
		{
			m_battleCoroutineObject = new GameObject( "BattleCoroutineObject" );
			m_battleCoroutineObject.AddComponent<BattleCoroutineBehaviour>();
		}

		return m_instance;
	}

	public Coroutine StartCoroutine( IEnumerator enumerator )
	{
		return m_battleCoroutineObject.GetComponent<MonoBehaviour>().StartCoroutine( enumerator );
	}

	public void StopCoroutine( IEnumerator enumerator )
	{
		m_battleCoroutineObject.GetComponent<MonoBehaviour>().StopCoroutine( enumerator );
	}

	public void StopCoroutine( Coroutine enumerator )
	{
		m_battleCoroutineObject.GetComponent<MonoBehaviour>().StopCoroutine( enumerator );
	}

	public void StopAllCoroutines()
	{
		m_battleCoroutineObject.GetComponent<MonoBehaviour>().StopAllCoroutines();
	}
}
