/*
 * One app-server request, sent by NetworkManager.Connect. Wire format (the server stand-in speaks it too):
 * - POST to Url = server root + endpoint, e.g. CustomPreference.GetApplicationServerURL() + "load/index".
 * - Body: Params (a PostParams, viewer_id filled in) as a msgpack map of its public fields and properties
 *   (nested objects as maps, lists as arrays), then CryptAES.encrypt(bytes) = Base64(IV || AES) or, for an
 *   unencrypted call, plain Base64; sent as UTF-8 text.
 * - Headers: UDID, SHORT_UDID, VIEWER_ID, SID, ENCRYPT ("1"/"0"), APP_VER, LANG, Content-Type.
 * - Answer: the same text form of a msgpack map {"data_headers": {"result_code", "servertime", "viewer_id",
 *   "short_udid", "udid", "sid", ...}, "data": {...}}; result_code 1 is success. NetworkManager turns it into
 *   LitJson data (SetResponseData) and calls CheckResultCode, which runs Parse and the callbacks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using LitJson;
using UnityEngine;

namespace Cute
{
	public abstract class NetworkTask
	{
		public enum ResultCode
		{
			Success,
			Error,
			TimeOut,
		}

		public const int RESULT_CODE_OK = 1;
		public const int RESULT_CODE_ALL_MAINTENANCE = 101;
		public const int RESULT_CODE_SESSION_ERROR = 201;
		public const int RESULT_CODE_ACCOUNT_BLOCK = 202;
		public const int RESULT_CODE_RESOURCE_VERSION_UP = 203;
		public const int RESULT_CODE_RUPY_NOT_ENOUGH = 204;
		public const int RESULT_CODE_FUNCTION_MAINTENANCE_MIN = 2001;
		public const int RESULT_CODE_FUNCTION_MAINTENANCE_MAX = 2299;

		private static readonly MsgPack.BoxingPacker packer = new MsgPack.BoxingPacker();

		private SkipCuteCheckResultCodes skipResultCodes = new SkipCuteCheckResultCodes();
		private bool skipTimeOutPopup;
		private bool skipHttpStatusErrorPopup;
		private int resultCode = -1;

		public abstract string Url { get; }

		public PostParams Params { get; set; }
		public JsonData ResponseData { get; protected set; }
		public Dictionary<string, string> Header { get; private set; }
		public byte[] Body { get; private set; }

		public Action<ResultCode> CallbackOnSuccess { get; set; }
		public Action<ResultCode> CallbackOnFailure { get; set; }
		public Action<int> CallbackOnResultCodeError { get; set; }

		/// <summary>
		/// Called by Connect before each send: forgets the previous answer.
		/// </summary>
		public void Initialize()
		{
			ResponseData = null;
			resultCode = -1;
		}

		public void PrepareHeaders()
		{
			Header = new Dictionary<string, string>();
			Header["Content-Type"] = "application/octet-stream";
			Header["UDID"] = Certification.Udid ?? string.Empty;
			Header["SHORT_UDID"] = Certification.ShortUdid.ToString();
			Header["VIEWER_ID"] = Certification.ViewerId.ToString();
			Header["SID"] = Certification.SessionId ?? string.Empty;
			Header["APP_VER"] = Toolbox.DeviceManager != null ? Toolbox.DeviceManager.GetAppVersionName() : string.Empty;
			Header["LANG"] = CustomPreference.GetLanguage() ?? string.Empty;
		}

		public void PreparePostData(bool isEncrypt)
		{
			if (Params == null)
			{
				Params = new PostParams();
			}
			Params.viewer_id = Certification.ViewerId.ToString();
			byte[] packed = packer.Pack(ToPackable(Params));
			string text = isEncrypt ? CryptAES.encrypt(packed) : Convert.ToBase64String(packed);
			Body = Encoding.UTF8.GetBytes(text);
			if (Header == null)
			{
				PrepareHeaders();
			}
			Header["ENCRYPT"] = isEncrypt ? "1" : "0";
		}

		public void SetResponseData(JsonData data)
		{
			ResponseData = data;
		}

		/// <summary>
		/// Parses the answer, then calls the success callback, or opens the common popup for the result
		/// code (unless skipped) and calls the result-code callback.
		/// </summary>
		public void CheckResultCode()
		{
			resultCode = Parse();
			if (isServerResultCodeOK())
			{
				if (CallbackOnSuccess != null)
				{
					CallbackOnSuccess(ResultCode.Success);
				}
				return;
			}
			if (!skipResultCodes.isSkipAll() && !skipResultCodes.Contains(resultCode))
			{
				OpenResultCodeErrorPopup(resultCode);
			}
			if (CallbackOnResultCodeError != null)
			{
				CallbackOnResultCodeError(resultCode);
			}
		}

		public bool isServerResultCodeOK()
		{
			return resultCode == RESULT_CODE_OK;
		}

		public bool isSkipCommonHttpStatusErrorPopUp()
		{
			return skipHttpStatusErrorPopup;
		}

		public bool isSkipCommonTimeOutPopUp()
		{
			return skipTimeOutPopup;
		}

		public void SkipCuteTimeOutPopup()
		{
			skipTimeOutPopup = true;
		}

		public void SkipCuteHttpStatusErrorPopup()
		{
			skipHttpStatusErrorPopup = true;
		}

		public void SkipAllCuteResultCodeCheckErrorPopup()
		{
			skipResultCodes.setSkipAll(true);
		}

		/// <summary>
		/// Version-up answer: opens the store page the server named in data_headers.store_url.
		/// </summary>
		public void GotoStore()
		{
			string url = HeaderString("store_url");
			if (string.IsNullOrEmpty(url))
			{
				Debug.LogWarning("GotoStore: the answer names no store_url");
				return;
			}
			Application.OpenURL(url);
		}

		/// <summary>
		/// Reads data_headers: takes over the ids the server sent and returns result_code.
		/// </summary>
		protected virtual int Parse()
		{
			if (ResponseData == null || !ResponseData.IsObject || !ResponseData.Keys.Contains("data_headers"))
			{
				return -1;
			}
			JsonData header = ResponseData["data_headers"];
			Certification.UpdateFromHeader(header);
			return header["result_code"].ToInt();
		}

		private string HeaderString(string key)
		{
			if (ResponseData == null || !ResponseData.IsObject || !ResponseData.Keys.Contains("data_headers"))
			{
				return string.Empty;
			}
			JsonData header = ResponseData["data_headers"];
			return (header.IsObject && header.Keys.Contains(key) && header[key] != null) ? header[key].ToString() : string.Empty;
		}

		private void OpenResultCodeErrorPopup(int code)
		{
			INetworkUI ui = Toolbox.NetworkManager.NetworkUI;
			if (code == RESULT_CODE_SESSION_ERROR)
			{
				ui.OpenSessionErrorPopUp();
			}
			else if (code == RESULT_CODE_RESOURCE_VERSION_UP)
			{
				ui.OpenResourceVersionUpPopUp();
			}
			else if (code == RESULT_CODE_ALL_MAINTENANCE)
			{
				ui.OpenAllMaintenancePopUp(code, HeaderString("maintenance_end_time"));
			}
			else if (code == RESULT_CODE_RUPY_NOT_ENOUGH)
			{
				ui.OpenGotoStoreErrorPopup();
			}
			else if (code == RESULT_CODE_ACCOUNT_BLOCK)
			{
				ui.OpenAccountBlockErrorPopUp(code);
			}
			else if (ui.isCloseDialogGroupError(code))
			{
				ui.OpenCloseOnlyErrorPopUp(code);
			}
			else if (code >= RESULT_CODE_FUNCTION_MAINTENANCE_MIN && code <= RESULT_CODE_FUNCTION_MAINTENANCE_MAX)
			{
				ui.OpenEachFunctionMaintenancePopUp(code);
			}
			else if (NetworkUtil.IsSystemError(code))
			{
				ui.OpenStrictServerErrorPopUp(code);
			}
			else
			{
				ui.OpenOtherServerErrorPopUp(code);
			}
		}

		/// <summary>
		/// Turns a parameter object into what BoxingPacker packs: maps, arrays and plain values.
		/// </summary>
		private static object ToPackable(object value)
		{
			if (value == null || value is string || value.GetType().IsPrimitive || value is decimal)
			{
				return value;
			}
			if (value is Enum)
			{
				return Convert.ToInt64(value);
			}
			IDictionary dictionary = value as IDictionary;
			if (dictionary != null)
			{
				Dictionary<string, object> map = new Dictionary<string, object>();
				foreach (DictionaryEntry entry in dictionary)
				{
					map[Convert.ToString(entry.Key)] = ToPackable(entry.Value);
				}
				return map;
			}
			IEnumerable sequence = value as IEnumerable;
			if (sequence != null)
			{
				List<object> items = new List<object>();
				foreach (object item in sequence)
				{
					items.Add(ToPackable(item));
				}
				return items.ToArray();
			}
			Dictionary<string, object> fields = new Dictionary<string, object>();
			foreach (FieldInfo field in value.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				fields[field.Name] = ToPackable(field.GetValue(value));
			}
			foreach (PropertyInfo property in value.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
			{
				if (property.CanRead && property.GetIndexParameters().Length == 0)
				{
					fields[property.Name] = ToPackable(property.GetValue(value, null));
				}
			}
			return fields;
		}
	}
}
