// The per-card options an IInnerOptionsBuilder gives each created card; the base carries the default (no extra options).
namespace Wizard.Battle.Card.InnerOptions
{
	public class CardInnerOptionsBase
	{
	}
}
