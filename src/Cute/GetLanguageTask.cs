/*
 * Fetches the server's allowed languages and turns them into the client's language settings.
 * SetParameter decides whether the device language may be applied automatically.
 * ParseLanguagesData reads the response, rebuilds the global language and font tables, and may
 * switch the saved language. It falls back to English when nothing is saved.
 */
using LitJson;
using Wizard;
using System.Linq;
//using Wizard.Resource;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using static Wizard.ToolboxGame;
using Cute;
using static Cute.Toolbox;

namespace Cute
{
    public class GetLanguageTask : NetworkTask
    {
        private CuteNetworkDefine.ApiType    apiType            = CuteNetworkDefine.ApiType.GetLanguage;
        private bool autoChange;
        public override string Url
        {
            get
            {
                string url = string.Format("{0}{1}",
                    CustomPreference.GetApplicationServerURL(),
                    CuteNetworkDefine.ApiUrlList[apiType]
                );
                return url;
            }
        }

        public void SetParameter(bool autoChange)
        {
            this.autoChange = autoChange;
        }

        /// <summary>
        /// Returns the header result code. Any code other than 1 returns before the global tables
        /// or saved settings are touched, and an empty data object also leaves them as they were.
        /// </summary>
        public int ParseLanguagesData()
        {
            JsonData responseHeader = ResponseData["data_headers"];
            int resultCode = responseHeader["result_code"].ToInt();

            if (resultCode != 1)
            {
                return resultCode;
            }

            string systemLanguage = Application.systemLanguage.ToString();

            if (ResponseData["data"].Count > 0)
            {
                Global.LanguageList.Clear();
                Global.font_language_list.Clear();
                // allowed_languages, languages_display and font are read as parallel arrays by the
                // same index, so entry i of each describes one language; e.g. a code at index 2
                // takes its display name and font from index 2 of the other two.
                JsonData languages = ResponseData["data"]["allowed_languages"];
                for (int i = 0; i < languages.Count; i++)
                {
                    Global.LanguageList.Add(languages[i].ToString(), ResponseData["data"]["languages_display"][i].ToString());
                    Global.font_language_list.Add(languages[i].ToString(), ResponseData["data"]["font"][i].ToString());                   
                }

                if (autoChange)
                {
                    // Application.systemLanguage.ToString() gives the enum name, such as Japanese,
                    // and only a name the server lists is applied; SystemText and the resource
                    // path are rebuilt after SetLanguage.
                    if (languages.Keys.Contains(systemLanguage))
                    {
                        Toolbox.SavedataManager.SetString("LANG_SETTING", languages[systemLanguage].ToString());
                        Toolbox.SavedataManager.SetString("LANG_FONT", ResponseData["data"]["font"][systemLanguage].ToString());
                        CustomPreference.SetLanguage(Toolbox.SavedataManager.GetString("LANG_SETTING", "Eng"));
                        Wizard.Data.SystemText = new Wizard.SystemText();
                        Wizard.Data.SystemText.Initialize();
                        CustomPreference.createResourcePath();

                        PlayerPrefs.SetString(SavedataManager.OMOTENASHI_COUNTRY_KEY, CustomPreference.GetLanguage());
                    }
                }

                // Runs whether or not autoChange applied anything: when no language was ever
                // saved, English is stored, which needs the font table to hold an Eng entry or the
                // lookup throws.
                string currentLanguage = Toolbox.SavedataManager.GetString("LANG_SETTING", string.Empty);
                if (string.IsNullOrEmpty(currentLanguage))
                {
                    Toolbox.SavedataManager.SetString("LANG_SETTING", "Eng");
                    Toolbox.SavedataManager.SetString("LANG_FONT", Global.font_language_list[Global.LANG_TYPE.Eng.ToString()]);
                    CustomPreference.SetLanguage(Toolbox.SavedataManager.GetString("LANG_SETTING", "Eng"));
                }
            }

            return resultCode;
        }
    }
}
