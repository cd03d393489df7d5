/*
 * CanDeckCreate is true only when EmptyDeckID is 1 or more, so the default of 0 disallows deck
 * creation.
 */
namespace Wizard
{
	public class EmptyDeckInfo
	{
		// 「不明のデッキ」のID
		public int EmptyDeckID
		{
			get;
			set;
		}

		public bool CanDeckCreate
		{
			get
			{
				// 0以下だとデッキ作成不可。1以上ならデッキ作成可
				if (EmptyDeckID <= 0)
				{
					return false;
				}
				return true;
			}
		}
	}
} // Wizard
