/*
 * Sends ping statistics through a real-time network agent every five seconds. The loop is a
 * coroutine hosted on the agent, so it stops if the agent's object is disabled or destroyed. Start
 * and stop both check the stored coroutine, so repeated calls neither double the loop nor fail.
 */
using UnityEngine;
using System.Collections;

public class ConnectionReporter
{
    private Coroutine coroutine;
    private RealTimeNetworkAgent battleAgent;
    private RealTimeNetworkAgent.EmitCategory category;
    private const float PING_STAT_INTERVAL = 5f; // setIntervalは5秒とのこと

    public ConnectionReporter( RealTimeNetworkAgent agent)
    {
        battleAgent = agent;
    }

    public void StopReporter()
    {
        if (coroutine != null)
        {
            battleAgent.StopCoroutine(coroutine);
            coroutine = null;
        }
    }

    public void StartReporter()
    {
        if (null == coroutine)
        {
            coroutine = battleAgent.StartCoroutine( LoopCoroutine() );
        }
    }

    public void SetCategory( RealTimeNetworkAgent.EmitCategory categoryType ){
        category = categoryType;
    }


    private IEnumerator LoopCoroutine()
    {
        WaitForSeconds secondWait = new WaitForSeconds( PING_STAT_INTERVAL );
        while ( true )
        {
            // The first emit happens immediately, with the wait after it. The category is read on
            // every pass, so SetCategory takes effect at the next emit.
            battleAgent.EmitPingStat(category);
            yield return secondWait;
        }
    }

}
