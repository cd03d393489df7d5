/*
 * Serializable font settings. Each FlFontLocalizeParameter holds a comma-separated target list
 * plus anchor, icon, line-spacing and size offsets. FlFontParameter picks the entry that matches a
 * requested key: it walks the entries in list order, splits each target string on commas, and
 * compares without regard to case.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace MELVEFEN.Main
{
	[Serializable]
	public class FlFontLocalizeParameter
	{
		// ローカライズする時、どっちに合わせてローカライズするか
		public string _localizeTarget;
		public string LocalizeTarget { get { return _localizeTarget; } }

		// 装飾用ファイルのパス
		public string _fontPath;
		public string FontPath { get { return _fontPath; } }

		// アッパー　フォントの高さ
		public float _upperAnchorOffset;
		public float UpperAnchorOffset { get { return _upperAnchorOffset; } }

		// ミドル　アイコンの高さ
		public float _middleAnchorOffset;
		public float MiddleAnchorOffset { get { return _middleAnchorOffset; } }

		// ロア　フォントの下辺高さ
		public float _lowerAnchorOffset;
		public float LowerAnchorOffset { get { return _lowerAnchorOffset; } }

		// アイコンオフセット
		public Vector2 _iconOffset;
		public Vector2 IconOffset { get { return _iconOffset; } }

		// 行間オフセット
		public float _lineSpaceOffset;
		public float LineSpaceOffset { get { return _lineSpaceOffset; } }

		// フォントサイズオフセット
		public int _sizeOffset;
		public int SizeOffset { get { return _sizeOffset; } }
	}




	// ローカライズ設定
	[Serializable]
	public class FlFontParameter
	{
		public string _fontName;
		public string FontName { get { return _fontName; } }

		public List<FlFontLocalizeParameter> _localizeParameterList;
		public List<FlFontLocalizeParameter> LocalizeParameterList { get { return _localizeParameterList; } }

		/// <summary>
		/// Returns null when the list is missing or empty. Otherwise it returns the first matching
		/// entry, or entry 0 when none match. For example, key "EN" matches targets "en,ja" on the
		/// first entry that lists them.
		/// </summary>
		public FlFontLocalizeParameter GetLocalizeParameter( string localizeTarget )
		{
			if(LocalizeParameterList == null){
				return null;
			}
		
			if(LocalizeParameterList.Count == 0){
				return null;
			}

			foreach(FlFontLocalizeParameter parameter in LocalizeParameterList)
			{
				// The parts are not trimmed, so "en, ja" yields " ja", and a key of "ja" will not
				// match it.
				string [] targets = parameter.LocalizeTarget.Split(',');

				if(targets.Length == 0) { continue; }
		
				foreach(string target in targets)
				{
					// サーチ補正
					if(localizeTarget.ToLower() == target.ToLower()){
						return parameter;
					}
				}
			}
			// Any key that no entry lists falls back here, so entry 0 acts as the default
			// settings.
			return LocalizeParameterList[0];
		}
	}
}
