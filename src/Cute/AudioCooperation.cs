/*
 * Pauses the game's BGM category while another Android app plays music, and resumes it when that
 * stops. A native plugin reports changes through PauseMyselfAudioCallback. Start waits for the CRI
 * sound system and the boot system before applying the first check. On resume, the CRI pre-process
 * hook takes the decision and the post-process hook applies it.
 */
using System.Collections;
using UnityEngine;
using static Cute.Toolbox;

namespace Cute
{
    /// <summary>
    /// ゲーム起動中に他アプリのBGMが更新されるとミュートが無視される問題の対処
    /// </summary>
    public class AudioCooperation : MonoBehaviour
    {

        private const string CATEGORY_NAME = "BGM";
        private AndroidJavaClass _androidPluginClass = null;
        private bool _appPaused = false;
        System.Action _requestPauseMyselfAudio;

        void Awake()
        {
            // The plugin calls back by this GameObject's name and the method name below, so both
            // must stay as registered.
            _androidPluginClass = new AndroidJavaClass("jp.co.dortedor.nativetask.OtherAudioChecker");
            _androidPluginClass.CallStatic("initialize", false);

            //mユーザーコールバック先にセット（gameObject.nameと関数名を送る）
            _androidPluginClass.CallStatic("setCallback", gameObject.name, "PauseMyselfAudioCallback");
        }

        private IEnumerator Start()
        {
            // Each yield waits one frame. The hooks are attached as soon as the CRI server exists,
            // while the first pause check waits for full initialization.
            while (CriAtomServer.instance == null) { yield return 0; }
            CriAtomServer.instance.onApplicationPausePreProcess += OnApplicationPausePreProcess;
            CriAtomServer.instance.onApplicationPausePostProcess += OnApplicationPausePostProcess;
            while (!CriWareInitializer.IsInitialized()) { yield return 0; }
            while (Toolbox.BootSystem == null) { yield return 0; }
            PauseMyselfAudio(IsOtherAudioPlaying());
        }

        private void PauseMyselfAudio(bool isPauseMyselfAudio)
        {
            // Only the category named BGM is paused; other categories keep playing.
            CriAtomExCategory.Pause(CATEGORY_NAME, isPauseMyselfAudio);
            EnableAudioFocus(!isPauseMyselfAudio);
        }

        /// <summary>
        /// 管理画面で音楽停止がONの時に動く処理（遅延することあり）
        /// </summary>
        /// <param name="isOtherAudioPlaying"></param>
        public void PauseMyselfAudioCallback(string isOtherAudioPlaying)
        {
            // Callbacks while the app is paused are ignored; any string other than PlayingTrue
            // resumes the BGM.
            if (!_appPaused)
            {
                bool isPauseMyselfAudio = isOtherAudioPlaying == "PlayingTrue";
                PauseMyselfAudio(isPauseMyselfAudio);
            }
        }

        /// <summary>
        /// 現在再生中の音楽を停止させるAPIを実行（内部で音楽停止のみすればOK）
        /// </summary>
        private void StopOtherAudio()
        {
            _androidPluginClass.CallStatic("stopOtherAudio");
        }

        private void EnableAudioFocus(bool isEnable)
        {
        }

        /// <summary>
        /// 管理画面で音楽停止がOFFの時のみ、再生中かどうかを判定してbool値を返す。常にfalseを返せばOFF時は音楽停止しないように
        /// </summary>
        /// <returns></returns>
        private bool IsOtherAudioPlaying()
        {
            //管理画面で音楽停止がONの時のみ、再生中かどうかを判定してbool値を返す。常にfalseを返せばON時でも音楽停止しないように
            bool isMusicPlaying = false;
            isMusicPlaying = _androidPluginClass.CallStatic<bool>("getIsPlayingMusic");
            return isMusicPlaying;
        }


        private void OnApplicationPausePreProcess(bool pause)
        {
            _appPaused = pause;
            if (!pause)
            {
                //アプリ起動と同時に再開の処理が呼ばれる場合があるので、ポーズ解除時に呼ばれた場合は、AndroidPluginの処理の完了を待ってから再開する
                //それ以外はここでポーズ判定が可能
                bool isPauseMyselfAudio = IsOtherAudioPlaying();
                // The result is captured now and applied once in the post-process hook, which
                // clears the request so a later resume cannot replay it.
                _requestPauseMyselfAudio = () => PauseMyselfAudio(isPauseMyselfAudio);
            }
        }

        public void OnApplicationPausePostProcess(bool pause)
        {
            if (!pause && _requestPauseMyselfAudio != null)
            {
                _requestPauseMyselfAudio();
                _requestPauseMyselfAudio = null;
            }
        }
    }
}
