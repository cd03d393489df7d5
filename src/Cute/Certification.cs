/*
 * Who this device is to the app server: the udid made on first start, and the viewer id, short udid
 * and session id the server hands back in data_headers. Login sends the game start check; GetLanguage
 * asks for the allowed languages. The ids are kept in PlayerPrefs so the next start keeps the account.
 */
using System;
using System.Collections;
using LitJson;
using UnityEngine;

namespace Cute
{
	public class Certification : MonoBehaviour
	{
		private const string UDID_KEY = "CERTIFICATION_UDID";
		private const string VIEWER_ID_KEY = "CERTIFICATION_VIEWER_ID";
		private const string SHORT_UDID_KEY = "CERTIFICATION_SHORT_UDID";

		public static string Udid { get; set; }
		public static int ViewerId { get; set; }
		public static int ShortUdid { get; set; }
		public static string SessionId { get; set; }

		/// <summary>
		/// Reads the saved identity; the first start makes and saves a new udid.
		/// </summary>
		public void GenerateUdid()
		{
			Udid = PlayerPrefs.GetString(UDID_KEY, string.Empty);
			if (string.IsNullOrEmpty(Udid))
			{
				Udid = Guid.NewGuid().ToString();
				PlayerPrefs.SetString(UDID_KEY, Udid);
				PlayerPrefs.Save();
			}
			ViewerId = PlayerPrefs.GetInt(VIEWER_ID_KEY, 0);
			ShortUdid = PlayerPrefs.GetInt(SHORT_UDID_KEY, 0);
			if (SessionId == null)
			{
				SessionId = string.Empty;
			}
		}

		/// <summary>
		/// Sends the game start check once the game has set the network UI and the device manager is up
		/// (SetUp does this right after BootNetwork registers); success marks BootNetwork's check as done.
		/// </summary>
		public IEnumerator Login()
		{
			while (Toolbox.NetworkManager.NetworkUI == null || Toolbox.DeviceManager == null)
			{
				yield return null;
			}
			if (string.IsNullOrEmpty(Udid))
			{
				GenerateUdid();
			}
			GameStartCheckTask task = new GameStartCheckTask();
			task.SetParameter();
			yield return StartCoroutine(Toolbox.NetworkManager.Connect(task, OnGameStartCheck, null, null, true));
		}

		private void OnGameStartCheck(NetworkTask.ResultCode code)
		{
			if (Toolbox.BootNetwork != null)
			{
				Toolbox.BootNetwork.IsDoneGameStartCheck = true;
			}
		}

		/// <summary>
		/// Fetches the server's language list and applies it (autoChange: follow the device language).
		/// </summary>
		public IEnumerator GetLanguage(bool autoChange)
		{
			GetLanguageTask task = new GetLanguageTask();
			task.SetParameter(autoChange);
			yield return StartCoroutine(Toolbox.NetworkManager.Connect(task, code => task.ParseLanguagesData(), null, null, true));
		}

		/// <summary>
		/// Takes over the viewer id, short udid and session id from a reply's data_headers.
		/// </summary>
		public static void UpdateFromHeader(JsonData header)
		{
			if (header == null || !header.IsObject)
			{
				return;
			}
			if (header.Keys.Contains("viewer_id") && header["viewer_id"].ToInt() > 0 && header["viewer_id"].ToInt() != ViewerId)
			{
				ViewerId = header["viewer_id"].ToInt();
				PlayerPrefs.SetInt(VIEWER_ID_KEY, ViewerId);
				PlayerPrefs.Save();
			}
			if (header.Keys.Contains("short_udid") && header["short_udid"].ToInt() > 0 && header["short_udid"].ToInt() != ShortUdid)
			{
				ShortUdid = header["short_udid"].ToInt();
				PlayerPrefs.SetInt(SHORT_UDID_KEY, ShortUdid);
				PlayerPrefs.Save();
			}
			if (header.Keys.Contains("sid") && header["sid"] != null)
			{
				SessionId = header["sid"].ToString();
			}
		}

		/// <summary>
		/// Forgets the identity (debug "clear user"); the next GenerateUdid makes a new account.
		/// </summary>
		public static void InitializeFileds()
		{
			PlayerPrefs.DeleteKey(UDID_KEY);
			PlayerPrefs.DeleteKey(VIEWER_ID_KEY);
			PlayerPrefs.DeleteKey(SHORT_UDID_KEY);
			PlayerPrefs.Save();
			Udid = string.Empty;
			ViewerId = 0;
			ShortUdid = 0;
			SessionId = string.Empty;
		}
	}
}
