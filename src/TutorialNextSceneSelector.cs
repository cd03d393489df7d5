//! @notuse
public class TutorialNextSceneSelector : INextSceneSelector
{
    public TutorialNextSceneSelector(BattleResultNewControl battleResultControl)
    {
    }

    /// <summary>
    /// Leaves every button, label and handler on the result screen untouched.
    /// </summary>
    public void Setup(bool isWin, UnityEngine.GameObject gameObject)
    {
    }

    /// <summary>
    /// Plays no animation.
    /// </summary>
    public void Show()
    {
    }
}
