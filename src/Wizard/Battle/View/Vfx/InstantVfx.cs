/*
 * Turns one action into a Vfx step: Play runs the action and then marks the step finished, so it
 * adds no waiting inside a sequence or parallel player.
 */
using Wizard.Battle.View;
using System;

namespace Wizard.Battle.View.Vfx
{
    public class InstantVfx : VfxBase
    {
        public InstantVfx(Action action)
        {
            _action = action;
        }

        public override void Play()
        {
            _action();

            IsEnd = true;
        }

        public static InstantVfx Create(Action action)
        {
            return new InstantVfx(action);
        }

        private readonly Action _action;
    }
}
