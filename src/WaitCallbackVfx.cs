/// <summary>
/// Stays unfinished until some caller invokes Callback, which sets IsEnd.
/// </summary>
public class WaitCallbackVfx : VfxBase
{
    public WaitCallbackVfx() { }

    public void Callback()
    {
        IsEnd = true;
    }
}
