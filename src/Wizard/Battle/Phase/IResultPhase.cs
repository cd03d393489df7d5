/*
 * A phase that adds an OnSetupEnd event for code reacting to the end of setup.
 */
using System;

namespace Wizard.Battle.Phase
{
    public interface IResultPhase : IPhase
    {
        event Action OnSetupEnd;
    }
}
