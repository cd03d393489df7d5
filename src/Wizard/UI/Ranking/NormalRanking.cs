/*
 * Ranking view that adds nothing to BaseRanking and uses its behavior unchanged.
 */
namespace Wizard.UI.Ranking
{
  public class NormalRanking : BaseRanking
  {
  }
}
