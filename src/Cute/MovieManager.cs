/*
 * Collects one movie player from each child transform and routes per-slot commands to them by
 * PlayerId, and also adjusts the attached Camera. Start runs Init and only then registers the
 * instance in Toolbox, so code that reaches it through Toolbox finds the players already
 * initialised. Init fills moviePlayers in child order, so a PlayerId value is an index into that
 * list: PLAYER_H264 (4) is the fifth player. The per-id methods index the list directly.
 * IsStopAll, Clear and SetAllVolume walk the first playerMax entries, a count taken at the end of
 * Init.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Cute
{
    public class MovieManager : MonoBehaviour, IManager
    {
        /// <summary>
        /// These values are used as list indexes into moviePlayers, so they must match the order of
        /// the child objects under this transform.
        /// </summary>
        public enum PlayerId
        {
            PLAYER_00 = 0,
            PLAYER_01 = 1,
            PLAYER_02 = 2,
            PLAYER_03 = 3,
            PLAYER_H264 = 4,
        }

        int playerMax = 0;
        int playCount = 0;

        [SerializeField]
        List<IMoviePlayer> moviePlayers = new List<IMoviePlayer>();

        [SerializeField]
        bool isNoBorder = true;

        IEnumerator Start()
        {
            Init();

            Toolbox.MovieManager = this;
            yield break;
        }

        /// <summary>
        /// 画面に収まるようにする
        /// </summary>
        public void SetCameraOrthographicSize(PlayerId playerId)
        {

            if (isNoBorder)
            {

                // rectInfo[0] and rectInfo[1] are taken as the movie's width and height, and only
                // their ratio and the height are used.
                float[] rectInfo = moviePlayers[(int)playerId].GetMovieRectInfo();

                float screenRateMovie = rectInfo[0] / rectInfo[1];
                float screenRateWindow = (float) Screen.width / (float) Screen.height;

                float rate = screenRateMovie / screenRateWindow;

                // Only a movie that is relatively narrower than the window changes the camera. A
                // 1280x720 movie in a 2436x1125 window gives 1.778 / 2.165 = 0.821, so
                // orthographicSize becomes 0.821 * 720 * 0.5 ≈ 295.6. A 2048x1536 window gives a
                // rate of 1.333 and leaves the camera as it is. The height is cast to int before
                // scaling, which drops any fraction.
                if (rate < 1.0f)
                {
                    Camera cam = GetComponent<Camera>();
                    cam.orthographicSize = rate * (int)rectInfo[1] * 0.5f;
                }
            }
        }

        /// <summary>
        /// カメラの奥行きを取得
        /// </summary>
        public float GetCameraDepth()
        {
            Camera cam = GetComponent<Camera>();
            return cam.depth;
        }

        /// <summary>
        /// カメラの奥行きを設定
        /// </summary>
        public void SetCameraDepth(float depth)
        {
            Camera cam = GetComponent<Camera>();
            cam.depth = depth;
        }

        /// <summary>
        /// カメラのクリアフラグを設定
        /// </summary>
        public void SetCameraClearFlag(CameraClearFlags flags)
        {
            Camera cam = GetComponent<Camera>();
            cam.clearFlags = flags;
        }

        /// <summary>
        /// Returns the player itself, so callers can reach members that this class does not relay.
        /// </summary>
        public IMoviePlayer GetCriMovie(PlayerId playerId)
        {
            return moviePlayers[(int)playerId];
        }

        public void Init()
        {

            // Every child must carry an IMoviePlayer component, and each player is initialised
            // before it is stored.
            foreach (Transform tf in transform)
            {
                IMoviePlayer player = tf.GetComponent<IMoviePlayer>();
                player.Init();

                moviePlayers.Add(player);
            }
            // playerMax bounds the loops in IsStopAll, Clear and SetAllVolume. Before Init runs it
            // is 0, so IsStopAll returns true and the other two do nothing.
            playerMax = moviePlayers.Count;
        }

        public void Load(PlayerId playerId, string moviePath, Action finishCallback = null)
        {
            moviePlayers[(int)playerId].Load(moviePath, finishCallback);
        }

        public void Play(PlayerId playerId, Action finishCallback = null, bool resetPlayCount = true)
        {
            // The finish callback is wrapped in a lambda that checks for null, so callers may omit
            // it.
            moviePlayers[(int)playerId].Play(() => 
            {
                if (finishCallback != null)
                    finishCallback();
            });
		}

		public bool IsStopAll()
		{
			// Returns true only when none of the first playerMax players reports IsPlay.
			for (int count = 0; count < playerMax; count ++) {
				if (moviePlayers [count].IsPlay){
					return false;
				}
			}
			return true;
		}

        public bool IsReady(PlayerId playerId)
        {
            return moviePlayers[(int)playerId].IsReady;
        }

        public bool IsError(PlayerId playerId)
        {
            return moviePlayers[(int)playerId].IsError;
        }

        public bool IsPlay(PlayerId playerId)
        {
            return moviePlayers[(int)playerId].IsPlay;
        }

        public bool IsPaused(PlayerId playerId)
        {
            return moviePlayers[(int)playerId].IsPause;
        }

        public bool IsStopped(PlayerId playerId)
        {
            return moviePlayers[(int)playerId].IsStop;
        }

        public void Clear()
        {
            for (int count = 0; count < playerMax; count++)
            {
                // Only players marked IsUse are stopped, and idle slots are left untouched.
                if (moviePlayers[count].IsUse)
                {
                    moviePlayers[count].Stop();
                }
            }
        }

        public void Pause(PlayerId playerId, bool isPause)
        {
            moviePlayers[(int)playerId].SetPause(isPause);
        }

        public void Stop(PlayerId playerId)
        {
            moviePlayers[(int)playerId].Stop();
        }

        public void SetVolume(PlayerId playerId, float volume)
        {
            moviePlayers[(int)playerId].SetVolume(volume);
        }

        public void SetAllVolume(float volume)
        {
            for (int count = 0; count < playerMax; count ++)
            {
                moviePlayers[count].SetVolume(volume);
            }
        }

        public int GetSeekPosition(PlayerId playerId)
        {
            return moviePlayers[(int)playerId].GetSeekPosition();
        }

        public int GetDuration(PlayerId playerId)
        {
            return moviePlayers[(int)playerId].GetDuration();
        }

        public int GetCurrentSeekPercent(PlayerId playerId)
        {
            return moviePlayers[(int)playerId].GetCurrentSeekPercent();
        }

        public void SeekTo(PlayerId playerId, int seek)
        {
            moviePlayers[(int)playerId].SeekTo(seek);
        }
    }
}
