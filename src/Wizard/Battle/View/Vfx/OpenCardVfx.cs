// Base of the Vfx that turn a drawn card face up (player/opponent): holds the card view, target position and rarity.
namespace Wizard.Battle.View.Vfx
{
	public abstract class OpenCardVfx : SequentialVfxPlayer
	{
		protected IBattleCardView m_cardView;
		protected UnityEngine.Vector3 m_pos;
		protected bool m_isCardRare;
		protected BattleMgrBase m_BtlMgrIns;
		private bool m_isEnd;

		protected void Init(IBattleCardView cardView, UnityEngine.Vector3 pos, bool isCardRare)
		{
			m_cardView = cardView;
			m_pos = pos;
			m_isCardRare = isCardRare;
			m_BtlMgrIns = BattleMgrBase.GetIns();
		}

		// Subclasses mark the end themselves (their last step sets IsEnd).
		public override bool IsEnd
		{
			get { return m_isEnd || base.IsEnd; }
			protected set { m_isEnd = value; }
		}
	}
}
