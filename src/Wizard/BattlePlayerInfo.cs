/*
 * Groups a battle's two players: CloneActualFlags selects which card zones a virtual clone copies,
 * BattlePlayerReadOnlyInfoPair exposes both sides read-only, and BattlePlayerPair adds the mutable
 * players and builds a cloned pair.
 */
using Wizard.Battle.Player.ClassCharacter;

namespace Wizard
{
	/// <summary>
	/// Immutable after construction; each preset property builds a new instance on every read.
	/// </summary>
	public class CloneActualFlags
	{
		public bool InPlay { get; private set; }
		public bool Hand { get; private set; }
		public bool Deck { get; private set; }
		public bool Cemetery { get; private set; }
		public bool Banish { get; private set; }
		public CloneActualFlags(bool inPlay, bool hand, bool deck, bool cemetery, bool banish)
		{
			InPlay = inPlay;
			Hand = hand;
			Deck = deck;
			Cemetery = cemetery;
			Banish = banish;
		}
		public static CloneActualFlags InPlayAndHand {get { return new CloneActualFlags(true, true, false, false, false); }}
		public static CloneActualFlags InPlayCards {get { return new CloneActualFlags(true, false, false, false, false); }}
		/// <summary>
		/// Standard copies cards in play, hand and deck, leaving the cemetery and banish zones out.
		/// </summary>
		public static CloneActualFlags Standard {get { return new CloneActualFlags(true, true, true, false, false); }}
		public static CloneActualFlags All {get { return new CloneActualFlags(true, true, true, true, true); }}
	}

	public class BattlePlayerReadOnlyInfoPair
	{
		public IBattlePlayerReadOnlyInfo ReadOnlySelf {get; protected set;}
		public IBattlePlayerReadOnlyInfo ReadOnlyOpponent {get; protected set;}

		public BattlePlayerReadOnlyInfoPair(IBattlePlayerReadOnlyInfo self, IBattlePlayerReadOnlyInfo opponent)
		{
			ReadOnlySelf = self;
			ReadOnlyOpponent = opponent;
		}
	}

	//NOTE: named "pair", but it is a "wrapper" not a "pair" in strict sense...
	public class BattlePlayerPair : BattlePlayerReadOnlyInfoPair
	{
		public BattlePlayerBase Self {get; protected set;}
		public BattlePlayerBase Opponent {get; protected set;}

		public BattlePlayerPair(BattlePlayerBase self, BattlePlayerBase opponent) : base(self, opponent)
		{
			Self = self;
			Opponent = opponent;
		}

		//"players" in the return value are clones
		public BattlePlayerPair VirtualClone(CloneActualFlags cloneFlags)
		{
			var clonedSelf = Self.CreateVirtualPlayer();
			var clonedOpp = Opponent.CreateVirtualPlayer();
			clonedSelf.SetupClone(Self, clonedOpp, cloneFlags);
			clonedOpp.SetupClone(Opponent, clonedSelf, cloneFlags);
			clonedSelf.Setup(clonedOpp);
			clonedOpp.Setup(clonedSelf);

			return new BattlePlayerPair(clonedSelf, clonedOpp);
		}
	}
}
