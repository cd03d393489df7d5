/*
 * Base for the card destruction sequences. It keeps the card view and the resource manager, and
 * gives subclasses the unload step and the death-type effect names they register.
 */
using Wizard.Battle.Resource;

namespace Wizard.Battle.View.Vfx
{
	public abstract class DestroyVfx : SequentialVfxPlayer
	{
		protected readonly IBattleCardView _view;

		protected readonly IBattleResourceMgr _resourceMgr;

		protected DestroyVfx(IBattleCardView view, IBattleResourceMgr resourceMgr)
		{
			_view = view;
			_resourceMgr = resourceMgr;
		}

		// needed by BanishHandVfx: in this sequence the loading part simply runs before the main part
		protected void RegisterToLoadingVfx(VfxBase vfx)
		{
			Register(vfx);
		}

		protected void RegisterToMainVfx(VfxBase vfx)
		{
			Register(vfx);
		}

		protected VfxBase CreateUnloadResourceVfx()
		{
			// Only evolved cards get an unload of their card image material; every other card gets
			// the NullVfx instance.
			return (_view.CardInfo.IsEvolution) ? _resourceMgr.UnloadCardImageMaterial(_view.CardInfo.CardId, _view.CardInfo.IsEvolution, _view.CardInfo.IsUnit) : NullVfx.GetInstance();
		}

		protected static FileNamePair GetDestroyEffectFileNames(BattleCardBase.DeathTypes deathTypes)
		{
			// Flags are checked in priority order. Banish wins over all; whenDestroy then picks
			// killer 4, chant 5, mysteries 8 or else 3. Without whenDestroy, killer gives 2 and
			// mysteries 8, so chantDestroy alone falls through to cmn_card_destroy_1.
			if (deathTypes.banishDestroy)
			{
				return new FileNamePair("cmn_card_destroy_6");
			}
			if (deathTypes.whenDestroy)
			{
				if (deathTypes.destroyedByKiller)
				{
					return new FileNamePair("cmn_card_destroy_4");
				}
				if (deathTypes.chantDestroy)
				{
					return new FileNamePair("cmn_card_destroy_5");
				}
				if (deathTypes.mysteriesDestroy)
				{
					return new FileNamePair("cmn_card_destroy_8");
				}
				return new FileNamePair("cmn_card_destroy_3");
			}
			if (deathTypes.destroyedByKiller)
			{
				return new FileNamePair("cmn_card_destroy_2");
			}
			if (deathTypes.mysteriesDestroy)
			{
				// Mysteries without whenDestroy, and the plain default, carry a null sound name
				// instead of the se_ prefixed one.
				return new FileNamePair("cmn_card_destroy_8", null);
			}
			return new FileNamePair("cmn_card_destroy_1", null);
		}

		protected class FileNamePair
		{
			public FileNamePair(string baseName)
			{
				ObjectFileName = baseName;
				SeFileName = "se_" + baseName;
			}

			public FileNamePair(string objectFileName, string seFileName)
			{
				ObjectFileName = objectFileName;
				SeFileName = seFileName;
			}

			public string ObjectFileName { get; private set; }

			public string SeFileName { get; private set; }
		}
	}
}
