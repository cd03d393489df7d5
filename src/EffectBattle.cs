/*
 * Marks a battle effect with its move type, sound source and engine type, and in Start prepares it
 * by engine. A SOLID effect with no Animation assigned takes the first Animation found on itself
 * or its children.
 */
using System;
using MELVEFEN.Main;
using UnityEngine;

public class EffectBattle : EffectIdx
{
    [HideInInspector]
	public EffectMgr.MoveType moveType;
    [HideInInspector]
    public CriAtomSource ECriAtomSource;
    [HideInInspector]
    public EffectMgr.EngineType engineType { get; set; }

    /// <summary>
    /// 初期位置
    /// </summary>
    private Vector3 FromPos;
	public Animation AnimationObj;

	[Obsolete]
    public void PlaySummon(BattleCardBase card, Vector3 p0)
    {
        this.FromPos = p0;
        this.gameObject.transform.position = this.FromPos;
    }

    private void Start()
    {
        switch(engineType)
        {
            case EffectMgr.EngineType.MELVEFEN:
                {
                    // This needs a direct child named "MOT_root". Transform.FindChild returns null
                    // otherwise, and GetComponent on null then throws.
                    FlRoot MOT = this.gameObject.transform.FindChild("MOT_root").GetComponent<FlRoot>();
                };
                break;
            case EffectMgr.EngineType.SOLID:
                if (AnimationObj == null)
                {
                    AnimationObj = gameObject.transform.GetComponentInChildren<Animation>();
                }
                break;
        }
    }
}
