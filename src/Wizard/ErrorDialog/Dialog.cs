/*
 * The error dialogs: Initialize reads the table Data/ErrorDialog.csv (first row magic number and version,
 * second row column names, then id,title,body,contact,main button,sub button with "-" for the default text
 * ids); Create opens the dialog of an error id or result code, falling back to the DEFAULT row.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Wizard.ErrorDialog
{
	public static class Dialog
	{
		public const string FILE_NAME = "ErrorDialog.csv";

		/// <summary>
		/// Keys pass through ToKey, so a numeric id always maps to a four-digit key, and a later
		/// CSV row with the same key overwrites an earlier one.
		/// </summary>
		private static readonly Dictionary<string, Data> table = new Dictionary<string, Data>();

		public static void Initialize()
		{
			// Clearing first lets Initialize run again; a missing file or a wrong header leaves
			// the table empty, and FindData then returns null.
			table.Clear();
			string path = Path.Combine(Path.Combine(Path.GetDirectoryName(typeof(Dialog).Assembly.Location), "Data"), FILE_NAME);
			if (!File.Exists(path))
			{
				Debug.LogError("ErrorDialog: no table at " + path);
				return;
			}
			ArrayList rows = Cute.Utility.ConvertCSV(File.ReadAllText(path));
			if (rows.Count < 2 || (string)((ArrayList)rows[0])[0] != Data.MAGIC_NUMBER || (string)((ArrayList)rows[0])[1] != Data.VERSION)
			{
				Debug.LogError("ErrorDialog: " + path + " is not a " + Data.MAGIC_NUMBER + " " + Data.VERSION + " table");
				return;
			}
			// Starts at 2 to skip the header row and the column-name row; each data row needs at
			// least six cells or the indexing below throws.
			for (int i = 2; i < rows.Count; i++)
			{
				string[] c = (string[])((ArrayList)rows[i]).ToArray(typeof(string));
				table[ToKey(c[0])] = new Data(c[0], c[1], c[2], c[3], c[4], c[5]);
			}
		}

		public static Data FindData(int resultCode)
		{
			// 204 becomes "204", which ToKey turns into "0204", so it finds the same row as the
			// string id.
			return FindData(resultCode.ToString());
		}

		/// <summary>
		/// The row of the id ("0204", "204" and 204 are one id); an id without a row gets the DEFAULT row.
		/// </summary>
		public static Data FindData(string id)
		{
			Data data;
			if (table.TryGetValue(ToKey(id), out data))
			{
				return data;
			}
			// Null only when neither the id's row nor the DEFAULT row was loaded.
			return table.TryGetValue(Data.DEFAULT_ID, out data) ? data : null;
		}

		public static DialogBase Create(int resultCode)
		{
			return Create(resultCode.ToString());
		}

		public static DialogBase Create(string id)
		{
			Data data = FindData(id);
			// If no dialog is created, nothing is configured and the caller gets null.
			DialogBase dialog = UIManager.GetInstance().CreateDialogClose(true);
			if (dialog == null)
			{
				return null;
			}
			dialog.SetFadeButtonEnabled(false);
			dialog.SetSize(DialogBase.Size.M);
			dialog.SetPanelDepth(DialogBase.ERROR_DIALOG_DEPTH);
			// Without any row, the raw id itself becomes the text, with a single OK button.
			if (data == null)
			{
				dialog.SetText(id);
				dialog.AddButton(DialogBase.ButtonType.OK);
				return dialog;
			}
			dialog.SetTitleLabel(data.Title);
			dialog.SetText(Wizard.Data.SystemText.Get(data.BodyId));
			bool hasSub = data.SubButton != Data.ButtonType._NONE_;
			if (data.MainButton != Data.ButtonType._NONE_)
			{
				// The second argument is true only when this main button will be the only button.
				dialog.AddButton(ToButtonType(data.MainButton), !hasSub);
			}
			if (hasSub)
			{
				dialog.AddButton(ToButtonType(data.SubButton));
			}
			if (data.IsDisplayContact)
			{
				dialog.SetVisibleContactButton(true, id);
			}
			return dialog;
		}

		private static string ToKey(string id)
		{
			int code;
			// "204" and "0204" both parse to 204 and give "0204"; "12345" stays "12345"; an id
			// that does not parse is kept unchanged.
			return int.TryParse(id, out code) ? code.ToString("0000") : id;
		}

		private static DialogBase.ButtonType ToButtonType(Data.ButtonType type)
		{
			switch (type)
			{
			case Data.ButtonType.リトライ:
				return DialogBase.ButtonType.Retry;
			case Data.ButtonType.タイトルへ戻る:
				return DialogBase.ButtonType.BackToTitle;
			case Data.ButtonType.ホームへ戻る:
				return DialogBase.ButtonType.BackToHome;
			case Data.ButtonType.アプリ終了:
				return DialogBase.ButtonType.QuitApplication;
			case Data.ButtonType.バージョンアップ:
				return DialogBase.ButtonType.VersionUp;
			case Data.ButtonType.推奨端末一覧:
				return DialogBase.ButtonType.RecommendedList;
			// Any value without its own case, the no-button value included, falls back to OK.
			default:
				return DialogBase.ButtonType.OK;
			}
		}
	}
}
