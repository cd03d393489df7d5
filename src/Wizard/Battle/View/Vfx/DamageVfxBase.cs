/*
 * Shows floating damage and heal numbers over a battle card. The base constructor registers a wait
 * for the pf_ef_damage prefab before any step a subclass adds. DamageVfx then adds a red flash and
 * the number, and HealingVfx adds only the number. StartShowValue runs on BattleCoroutine, spawns
 * the prefab, calls the overridable SetupNumberAnimation and destroys the number after 2.5
 * seconds. ShowDeathIconVfx attaches the icon that HideDeathIconVfx later removes by ICON_NAME.
 */
using System;
using System.Collections;
using Cute;
using MELVEFEN.Main;
using MELVEFEN.Main.Utility;
using UnityEngine;

namespace Wizard.Battle.View.Vfx
{
	public abstract class DamageVfxBase : SequentialVfxPlayer, IEffectVfx
	{
		private const float DAMAGE_ANIMATION_LENGHT = 2.5f;

		private BattleMgrBase _battleMgr;

		protected readonly IBattleCardView _targetCardView;

		private GameObject _numberObject;

		protected abstract string DamageMotionName { get; }

		// Where the damage number appears (the target card's position).
		protected virtual Vector3 StartPosition
		{
			get { return _targetCardView.CardWrapObject.transform.position; }
		}

		protected DamageVfxBase(IBattleCardView targetCardView)
		{
			_battleMgr = BattleMgrBase.GetIns();
			_targetCardView = targetCardView;
			string resourcePath = ResourcesManager.GetAssetTypePath("pf_ef_damage", Cute.ResourcesManager.AssetLoadPathType.Effect2D, false);
			Register(new WaitLoadResourceVfx(resourcePath, null));
		}

		public event Action<int> OnStartAnimation;

		public event Action OnEndAnimation;

		public bool IsEffectEnd { get; protected set; }

		protected IEnumerator StartShowValue(int value)
		{
			// IsEnd is set before anything is shown, so this vfx reports itself finished while the
			// number keeps running in this coroutine for its full 2.5 seconds.
			IsEnd = true;
			GameObject sourceObject = ResourcesManager.LoadObject(ResourcesManager.GetAssetTypePath("pf_ef_damage", Cute.ResourcesManager.AssetLoadPathType.Effect2D, true), true, false) as GameObject;
			_numberObject = GameMgr.GetIns().GetGameObjMgrIns().AddSubUIContainerChildPrefab(sourceObject);
			_numberObject.SetActive(true);
			SetupNumberAnimation(value);
			float startTime = Time.time;
			// Each frame for 2.5 seconds, only a class card's number is pinned vertically, 0.3
			// above the card for the player and 0.3 below for the opponent. Its x and z are kept,
			// and other cards' numbers are written back unchanged.
			while (Time.time < startTime + DAMAGE_ANIMATION_LENGHT)
			{
				Vector3 targetPosition = _numberObject.transform.position;
				if (_targetCardView.CardInfo.IsClass)
				{
					if (_targetCardView.CardInfo.IsPlayer)
					{
						targetPosition.y = _targetCardView.CardWrapObject.transform.position.y + 0.3f;
					}
					else
					{
						targetPosition.y = _targetCardView.CardWrapObject.transform.position.y - 0.3f;
					}
				}
				_numberObject.transform.position = targetPosition;
				yield return null;
			}
			UnityEngine.Object.Destroy(_numberObject);
			Cute.EventExtension.Call(OnEndAnimation);
		}

		protected virtual void HideValue()
		{
			IsEffectEnd = true;
		}

		protected virtual void SetupNumberAnimation(int value)
		{
			// DamageCount grows with every number shown and becomes the sort offset below, so the
			// third number gets offset 3 and each new number sorts with a larger offset.
			_battleMgr.DamageCount++;
			_numberObject.transform.position = StartPosition;
			_numberObject.SetActive(true);
			FlRoot root = _numberObject.transform.FindChild("MOT_root").GetComponent<FlRoot>();
			FlMotion motion = FlUtility.FindUI<FlMotion>(root, root.gameObject, "MOT_root", false);
			FlImageNumberComponent numberComponent = root.transform.FindChild("OBJ_num").GetComponent<FlImageNumberComponent>();
			numberComponent.ImageNumber.SetBlendTime(0.1f);
			numberComponent.ImageNumber.SetValue(0, false);
			numberComponent.ImageNumber.SetValue(value, false);
			// The digit count is the length of the decimal text: 12 gives 2 and 150 gives 3. A
			// minus sign would also count as a digit.
			numberComponent.ImageNumber.SetDigit(value.ToString().Length);
			numberComponent.ImageNumber.SetAlignType(FlImageNumber.AlignTypes.Center);
			motion.SetSortOffset(_battleMgr.DamageCount);
			motion.SetMotionPlay(DamageMotionName);
			Cute.EventExtension.Call(OnStartAnimation, value);
		}

		public void RemoveCheck()
		{
		}

		public void DestroyEffect()
		{
			UnityEngine.Object.Destroy(_numberObject);
		}
	}

	public class DamageVfx : DamageVfxBase
	{
		public const int STRONG_DAMAGE_VALUE = 7;

		private const float KNOCKBACK_AMOUNT = 0.1f;

		public DamageVfx(IBattleCardView targetCardView, int damage)
			: base(targetCardView)
		{
			Register(InstantVfx.Create(delegate
			{
				GameObject cardMeshObject = _targetCardView.GetCardMeshGameObject();
				// The mesh turns red instantly, then fades back to white over 0.2 seconds after a
				// 0.1-second delay taken from KNOCKBACK_AMOUNT.
				iTween.ColorTo(cardMeshObject, iTween.Hash("color", Color.red, "time", 0f));
				iTween.ColorTo(cardMeshObject, iTween.Hash("color", Color.white, "time", 0.2f, "delay", KNOCKBACK_AMOUNT));
			}));
			Register(InstantVfx.Create(delegate
			{
				BattleCoroutine.GetInstance().StartCoroutine(StartShowValue(damage));
			}));
		}

		// A hit pushes the player's cards up and the opponent's down.
		protected static Vector3 GetKnockbackDirection(IBattleCardView cardView)
		{
			return cardView.CardInfo.IsPlayer ? Vector3.up : Vector3.down;
		}

		protected override string DamageMotionName
		{
			get
			{
				return "run_dmg";
			}
		}

		protected override void SetupNumberAnimation(int value)
		{
			base.SetupNumberAnimation(value);
			Vector3 knockbackDirection = GetKnockbackDirection(_targetCardView);
			// The path starts 0.1 units opposite the knockback direction and ends at the card's
			// current position, covered linearly in 0.15 seconds.
			Vector3[] path = new Vector3[2]
			{
				_targetCardView.Transform.position - knockbackDirection * KNOCKBACK_AMOUNT,
				_targetCardView.Transform.position
			};
			iTween.MoveTo(_targetCardView.GameObject, iTween.Hash("path", path, "time", 0.15f, "islocal", false, "easetype", iTween.EaseType.linear));
			if (value >= STRONG_DAMAGE_VALUE)
			{
				BattleCamera battleCamera = BattleMgrBase.GetIns().Camera;
				// Shake strength is capped at level 10. Damage 8 gives amplitude 0.16 with 0.6
				// seconds of shake and wait, while damage 25 counts as 10, giving 0.2 and 0.7
				// seconds.
				int shakeLevel = Mathf.Min(10, value);
				BattleMgrBase.GetIns().VfxMgr.RegisterImmediateVfx(SequentialVfxPlayer.Create(battleCamera.ShakeCamera(Vector3.one * ((float)shakeLevel * 0.02f), (float)shakeLevel * 0.05f + 0.2f), WaitVfx.Create((float)shakeLevel * 0.05f + 0.2f), battleCamera.ShakeComplete()));
				BattleMgrBase.GetIns().BackGround.StartFieldShake();
				GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_CARD_DAMAGE_3, _targetCardView.CardWrapObject.transform.position, null);
			}
			else
			{
				GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_CARD_DAMAGE_1, _targetCardView.CardWrapObject.transform.position, null);
			}
		}
	}

	/// <summary>
	/// A heal number takes the same load and coroutine path as damage, with the run_heal motion and
	/// no flash, knock or shake.
	/// </summary>
	public class HealingVfx : DamageVfxBase
	{
		public HealingVfx(IBattleCardView targetCardView, int heal)
			: base(targetCardView)
		{
			Register(InstantVfx.Create(delegate
			{
				BattleCoroutine.GetInstance().StartCoroutine(StartShowValue(heal));
			}));
		}

		protected override string DamageMotionName
		{
			get
			{
				return "run_heal";
			}
		}
	}
}

public class ShowDeathIconVfx : VfxBase
{
	private readonly Wizard.Battle.View.BattleCardView m_view;

	public ShowDeathIconVfx(Wizard.Battle.View.BattleCardView view)
	{
		m_view = view;
	}

	public static readonly string ICON_NAME = "DeathIcon";

	public override void Play()
	{
		// If an icon is already attached under ICON_NAME, the step ends without adding a second
		// one.
		if (m_view.HasChild(ICON_NAME))
		{
			IsEnd = true;
			return;
		}
		GameObject gameObject = (GameObject)GameMgr.GetIns().GetPrefabMgrIns().GetObj("Prefab/CardDeco/DeathIcon");
		gameObject.name = "DeathIcon";
		GameObject sourceObj = GameMgr.GetIns().GetPrefabMgrIns().CloneObjectToParent(gameObject, BattleMgrBase.GetIns().m_Battle3DContainer);
		UI2DSprite obj = sourceObj.GetComponent<UI2DSprite>();
		obj.sprite2D = ResourcesManager.LoadObject<Sprite>(ResourcesManager.GetAssetTypePath("battle_notice_status_05", Cute.ResourcesManager.AssetLoadPathType.SkillIcon));
		// The icon is attached under ICON_NAME so HideDeathIconVfx can destroy it. Local position
		// and scale are set afterwards, so they apply to whatever parent the object has then.
		m_view.AttachChild(ICON_NAME, sourceObj, false);
		sourceObj.transform.localPosition = new Vector3(-22.5f, 28f, -0.1f);
		sourceObj.transform.localScale = new Vector3(0.35f, 0.4f, 0.1f);
		sourceObj.SetActive(true);
		IsEnd = true;
	}
}
