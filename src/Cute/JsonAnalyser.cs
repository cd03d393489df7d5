/*
 * Parses a server response with LitJson and logs its header fields and data.
 */
using UnityEngine;
using LitJson;

namespace Cute
{
	public static class JsonAnalyser
	{
		public static void Analyse(string ResponseData)
		{
			Debug.Log(ResponseData);
			JsonData json = JsonMapper.ToObject(ResponseData);

			// Casts throw on a missing key or a different type, so nothing past the raw text is
			// logged unless all six fields parse.
			int resultCode = (int)json["result_code"];
			int resourceVersion = (int)json["resource_version"];
			string parameterVersion = (string)json["parameter_version"];
			int serverTime = (int)json["servertime"];
			int viewerId = (int)json["viewer_id"];
			string udid = (string)json["udid"];

			Debug.Log(resultCode);
			Debug.Log(resourceVersion);
			Debug.Log(parameterVersion);
			Debug.Log(serverTime);
			Debug.Log(udid);
			Debug.Log(viewerId);
			Debug.Log(json["data"]);
		}
	}
}
