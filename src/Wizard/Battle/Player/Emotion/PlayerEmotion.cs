// The player's own emotes: one icon per emotion beside the leader; a touched icon plays its emotion (a few per turn).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Wizard.Battle.Player.ClassCharacter;
using Wizard.Battle.View.Vfx;

namespace Wizard.Battle.Player.Emotion
{
	public class PlayerEmotion : EmotionBase, IPlayerEmotion
	{
		/// <summary>
		/// This caps plays per turn until ResetPlayCount. It also decides whether ShowButtons shows
		/// the icons.
		/// </summary>
		private const int MaxPlayCountPerTurn = 3;
		private const float FocusScale = 1.2f;

		/// <summary>
		/// The list is BECKON and the next five enum values, so the enum's order decides which
		/// emotes get icons.
		/// </summary>
		private static readonly ClassCharaPrm.EmotionType[] IconEmotions =
		{
			ClassCharaPrm.EmotionType.BECKON, ClassCharaPrm.EmotionType.BECKON + 1, ClassCharaPrm.EmotionType.BECKON + 2,
			ClassCharaPrm.EmotionType.BECKON + 3, ClassCharaPrm.EmotionType.BECKON + 4, ClassCharaPrm.EmotionType.BECKON + 5,
		};

		private readonly GameObject _iconRoot;
		/// <summary>
		/// Maps each icon object to its emotion. The keys double as the icon list.
		/// </summary>
		private readonly Dictionary<GameObject, ClassCharaPrm.EmotionType> _iconEmotions = new Dictionary<GameObject, ClassCharaPrm.EmotionType>();
		private int _playCount;

		public PlayerEmotion(int skinId, IClassCharacter classCharacter, GameObject iconRoot) : base(skinId, classCharacter)
		{
			_iconRoot = iconRoot;
		}

		public IEnumerable<GameObject> IconObjects
		{
			get { return _iconEmotions.Keys; }
		}

		// Makes (once) an icon under the icon root for every emotion this skin has a voice for; all start hidden.
		public VfxBase LoadResource()
		{
			return InstantVfx.Create(() =>
			{
				// If there is no root, or the icons already exist, nothing is made, so repeated
				// calls do not add duplicates.
				if (_iconRoot == null || _iconEmotions.Count > 0)
				{
					return;
				}
				foreach (var type in IconEmotions.Where(t => GetVoiceId(t) != null))
				{
					var icon = new GameObject("EmotionIcon_" + (int)type);
					icon.transform.parent = _iconRoot.transform;
					icon.SetActive(false);
					_iconEmotions.Add(icon, type);
				}
			});
		}

		public VfxBase ShowButtons()
		{
			// Icons show only when Enable is true and fewer than three plays were used. After the
			// third play they stay hidden until ResetPlayCount.
			return InstantVfx.Create(() => SetIconsActive(Enable && _playCount < MaxPlayCountPerTurn));
		}

		public VfxBase HideButtons()
		{
			return InstantVfx.Create(() =>
			{
				UnfocusAllIcons();
				SetIconsActive(false);
			});
		}

		public void ResetPlayCount()
		{
			_playCount = 0;
		}

		public void FocusIcon(GameObject go)
		{
			// Everything is unfocused first, so at most one icon is enlarged. An object that is
			// not an icon only clears the focus.
			UnfocusAllIcons();
			if (go != null && _iconEmotions.ContainsKey(go))
			{
				go.transform.localScale = Vector3.one * FocusScale;
			}
		}

		public void UnfocusAllIcons()
		{
			foreach (var icon in _iconEmotions.Keys)
			{
				icon.transform.localScale = Vector3.one;
			}
		}

		public VfxBase PlayEmotionFromIconObject(GameObject iconObject)
		{
			ClassCharaPrm.EmotionType type;
			// With the count already at 3, touches play nothing. Unknown or null objects do not
			// use up a play.
			if (iconObject == null || !_iconEmotions.TryGetValue(iconObject, out type) || _playCount >= MaxPlayCountPerTurn)
			{
				return NullVfx.GetInstance();
			}
			_playCount++;
			return PlayEmotion(type, DEFAULT_HIDE_TEXT_TIME);
		}

		public string GetVoiceTextFromIconObject(GameObject iconObject)
		{
			ClassCharaPrm.EmotionType type;
			// The balloon text is found through the icon's emotion and its voice id. An unknown
			// icon gives an empty string.
			return (iconObject != null && _iconEmotions.TryGetValue(iconObject, out type)) ? GetVoiceText(GetVoiceId(type)) : string.Empty;
		}

		private void SetIconsActive(bool active)
		{
			foreach (var icon in _iconEmotions.Keys)
			{
				icon.SetActive(active);
			}
		}
	}
}
