/*
 * Builds its inner vfx only when Play runs, by calling the stored factory, and then plays it.
 * Update is forwarded to the inner vfx, and IsEnd stays false until it exists, then mirrors it.
 */
using System;
using System.Collections.Generic;

namespace Wizard.Battle.View.Vfx
{
	public class DelaySetupVfx : VfxBase
	{
		private readonly Func<VfxBase> _createVfx;

		private VfxBase _vfx;

		public override bool IsEnd
		{
			get
			{
				return (_vfx != null) ? _vfx.IsEnd : false;
			}
		}

		public DelaySetupVfx(Func<VfxBase> createVfx)
		{
			_createVfx = createVfx;
		}

		public override void Update(float dt, List<IEffectVfx> effectVfxList)
		{
			base.Update(dt, effectVfxList);
			if (_vfx != null)
			{
				_vfx.Update(dt, effectVfxList);
			}
		}

		public override void Play()
		{
			base.Play();
			_vfx = _createVfx();
			_vfx.Play();
		}
	}
}
