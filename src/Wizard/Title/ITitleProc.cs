/*
 * A title-screen step that is started and then polled for finishing or cancellation.
 */
namespace Wizard.Title
{
    public interface ITitleProc
    {
        bool IsFinished { get; }

        bool IsCanceled { get; }

        void Start();
    }
}
