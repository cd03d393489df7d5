/*
 * Counts the given seconds down by each frame's dt and ends once the remainder reaches zero or
 * below; Create only wraps the constructor.
 */
using System.Collections.Generic;
using Wizard.Battle.View.Vfx;

public class WaitVfx : VfxBase
{

	private float _timer;

	public WaitVfx(float waitTime)
	{
		_timer = waitTime;
	}

	public override void Update(float dt, List<IEffectVfx> effectVfxList)
	{
		base.Update(dt, effectVfxList);
		_timer -= dt;
		if (_timer <= 0.0f)
		{
			IsEnd = true;
		}
	}

	public static WaitVfx Create(float waitTime)
	{
		return new WaitVfx(waitTime);
	}
}
