/*
 * Builds a drum-roll dialog listing the languages in Global.LanguageList and preselects the one
 * saved under LANG_SETTING. Confirming the language that is already set only marks LANG_FIRST_SET
 * and runs decideCallbackWhenSameChoice. Any other choice opens a confirm dialog; accepting it
 * saves the language and its font, reinitialises settings, resource path and text data, and then
 * runs decideCallback. The key and display lists are filled in the same order, so _currentIndex,
 * which moves with the drum roll, indexes both.
 */
using UnityEngine;
using System.Collections.Generic;
using Cute;

public class SwitchLanguage {

	/// <summary>
	/// Index used when the saved key is not in the list.
	/// </summary>
	private const int DEFAULT_INDEX = 0;
	private int _currentIndex = 0;
	private List<string> _languageTextList = new List<string>();
	private List<string> _languageKeyList = new List<string>();

	public void CreateSwitchLanguageDialog(System.Action decideCallback, System.Action decideCallbackWhenSameChoice = null){

		Wizard.SystemText systemText = Wizard.Data.SystemText;

		// Both lists are cleared together so repeated calls do not append duplicates and the two
		// lists stay aligned.
		_languageKeyList.Clear();
		_languageTextList.Clear();
		foreach (KeyValuePair<string, string> kv in Global.LanguageList)
		{
			_languageKeyList.Add(kv.Key);
			_languageTextList.Add(kv.Value);
		}

		string key = SavedataManager.GetString ("LANG_SETTING", "Eng");
		// FindIndex gives -1 when the saved key is absent, for example a key no longer listed, and
		// the check below then falls back to the first entry.
		_currentIndex = _languageKeyList.FindIndex((k) => {
			return k == key;
		});
		if (_currentIndex == -1) {
			_currentIndex = DEFAULT_INDEX;
		}

		var item = UIManager.GetInstance ().CreateDrumrollDialogClose (_languageTextList, _currentIndex, onSelectLanguage);

		item.SetTitleLabel (systemText.Get ("System_0040"));
		item.SetButtonText (systemText.Get ("Common_0004"));
		item.SetReturnMsg(null, string.Empty, string.Empty, string.Empty, string.Empty);
		item.SetButtonDelegate (() => {
			// _currentIndex is read at click time, not when the delegate is created, so it
			// reflects the last drum-roll selection.
			if ( IsSameCurrentLanguage(_languageKeyList[_currentIndex]) ) { // 現在設定されている言語と被ったら

				SavedataManager.SetString ("LANG_FIRST_SET", "1");
				decideCallbackWhenSameChoice.Call();
			}
			else{
				var dialog = UIManager.GetInstance().CreateDialogClose(false);
				dialog.SetButtonLayout(DialogBase.ButtonLayout.BlueBtn_CancelBtn);
				dialog.SetTitleLabel(systemText.Get("System_0040"));
				dialog.SetText (string.Format(systemText.Get ("System_0041"), _languageTextList[_currentIndex]), false);
				dialog.SetButtonText(systemText.Get("Common_0004"), null);
				dialog.SetButtonDelegate(() => {
					SavedataManager.SetString("LANG_SETTING", _languageKeyList[_currentIndex]);

					string font = Global.font_language_list [_languageKeyList [_currentIndex]];
					SavedataManager.SetString ("LANG_FONT", font);

					// The value passed on is read back from storage rather than taken from the
					// list, so CustomPreference gets exactly what was saved.
					CustomPreference.SetLanguage(SavedataManager.GetString("LANG_SETTING", "Eng"));
					//初回だと分かるようにセーブ
					SavedataManager.SetString("LANG_FIRST_SET", "1");
					// Reinitialisation runs only after LANG_SETTING, LANG_FONT and
					// CustomPreference are updated, and decideCallback runs last, after all of it.
					Wizard.ToolboxGame.SetUp.InitFrameWorkSettings();
					CustomPreference.createResourcePath();
					Wizard.Data.Initialize();
					Wizard.Data.SystemText.Initialize();
					PlayerPrefs.SetString(Cute.SavedataManager.OMOTENASHI_COUNTRY_KEY, CustomPreference.GetLanguage ());

					decideCallback.Call();
				});
			}
		});
	}

	private void onSelectLanguage(int index){
		_currentIndex = index;
	}

	/// <summary>
	/// 設定言語が、現在選択されている言語だったら
	/// </summary>
	private bool IsSameCurrentLanguage(string language){
		// With nothing saved, "Eng" counts as the current language.
		string currentLanguage = SavedataManager.GetString("LANG_SETTING", "Eng");
		if (language == currentLanguage) {
			return true;
		} else {
			return false;
		}
	}
}
