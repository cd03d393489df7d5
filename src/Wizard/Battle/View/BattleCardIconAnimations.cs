// The animated marks on a battle card: the can-attack glow (and whether it may hit the class), the attack-selection glow and the status icons (e.g. killer) shown in turn.
using System.Collections.Generic;
using UnityEngine;
using Wizard.Battle.View.Vfx;

namespace Wizard.Battle.View
{
	public class BattleCardIconAnimations : MonoBehaviour
	{
		private const float IconInterval = 1.5f;

		private BattleCardBase _card;
		private GameObject _canAttackEffect;
		private GameObject _canAttackClassEffect;
		private GameObject _attackSelectionEffect;
		private SpriteRenderer _statusIcon;
		private readonly List<KeyValuePair<string, Sprite>> _icons = new List<KeyValuePair<string, Sprite>>();
		private int _iconIndex;
		private float _iconTime;

		// The skills are part of the card's setup; the marks read the card's state only.
		public void Initialize(BattleCardBase card, SkillCollectionBase skills)
		{
			_card = card;
			_canAttackEffect = CreateChild("CanAttackEffect");
			_canAttackClassEffect = CreateChild("CanAttackClassEffect");
			_attackSelectionEffect = CreateChild("AttackSelectionEffect");
			_statusIcon = CreateChild("StatusIcon").AddComponent<SpriteRenderer>();
			UpdateStatusIcon();
		}

		private void Update()
		{
			if (_icons.Count <= 1)
			{
				return;
			}
			_iconTime += Time.deltaTime;
			if (_iconTime >= IconInterval)
			{
				_iconTime = 0f;
				_iconIndex = (_iconIndex + 1) % _icons.Count;
				UpdateStatusIcon();
			}
		}

		public VfxBase CreateShowCanAttackEffect(bool isCardUnableToAttackClass)
		{
			return InstantVfx.Create(() => ShowCanAttackEffect(isCardUnableToAttackClass));
		}

		// Shows the glow with the card's own class-attack restriction (its first turn without quick, or a cannot-attack-class effect).
		public void ShowCanAttackEffect()
		{
			bool unableToAttackClass = _card != null && !_card.IsQuick && (_card.IsFirstTurn || _card.IsCantAttackClass);
			ShowCanAttackEffect(unableToAttackClass);
		}

		private void ShowCanAttackEffect(bool isCardUnableToAttackClass)
		{
			SetActive(_canAttackEffect, true);
			SetActive(_canAttackClassEffect, !isCardUnableToAttackClass);
		}

		public void StopAttackEffect()
		{
			SetActive(_canAttackEffect, false);
			SetActive(_canAttackClassEffect, false);
		}

		public void ShowAttackSelectionEffect()
		{
			SetActive(_attackSelectionEffect, true);
		}

		public void HideAttackSelectionEffect()
		{
			SetActive(_attackSelectionEffect, false);
		}

		// Adds (or replaces) a status icon under its key.
		public void AddDictionary(string key, Sprite icon)
		{
			int index = _icons.FindIndex(p => p.Key == key);
			var entry = new KeyValuePair<string, Sprite>(key, icon);
			if (index < 0)
			{
				_icons.Add(entry);
			}
			else
			{
				_icons[index] = entry;
			}
			UpdateStatusIcon();
		}

		public void DeleteDictionary(string key)
		{
			_icons.RemoveAll(p => p.Key == key);
			if (_iconIndex >= _icons.Count)
			{
				_iconIndex = 0;
			}
			UpdateStatusIcon();
		}

		// After the card's data was rewritten (e.g. it went back to the hand): a card off the field keeps no marks, and a lost killer drops its icon.
		public void DeleteCheck()
		{
			if (_card == null || !_card.IsOnField)
			{
				_icons.Clear();
				_iconIndex = 0;
				StopAttackEffect();
				HideAttackSelectionEffect();
			}
			else if (!_card.IsKiller)
			{
				_icons.RemoveAll(p => p.Key == "killer");
			}
			if (_iconIndex >= _icons.Count)
			{
				_iconIndex = 0;
			}
			UpdateStatusIcon();
		}

		private void UpdateStatusIcon()
		{
			if (_statusIcon == null)
			{
				return;
			}
			bool hasIcon = _icons.Count > 0;
			_statusIcon.sprite = hasIcon ? _icons[_iconIndex].Value : null;
			_statusIcon.gameObject.SetActive(hasIcon);
		}

		private GameObject CreateChild(string childName)
		{
			var child = new GameObject(childName);
			child.transform.parent = transform;
			child.transform.localPosition = Vector3.zero;
			child.SetActive(false);
			return child;
		}

		private static void SetActive(GameObject obj, bool active)
		{
			if (obj != null)
			{
				obj.SetActive(active);
			}
		}
	}
}
