/*
 * Holds the root paths for movie files and owns one FullScreen wrapper. That wrapper relays load,
 * playback and query calls to a single MovieTexturePlayerFullScreen. Start registers the manager
 * in Toolbox at once and waits for the preferences to complete. It then sets the download root to
 * a file URL under persistentDataPath and the streaming root to an empty string, and finally hands
 * its transform to FullScreen. The roots are static, so whichever instance writes them sets them
 * for all.
 */
using UnityEngine;
using System.Collections;

namespace Cute
{
	public class MovieTextureManager : MonoBehaviour, IManager
	{
		private FullScreen _fullScreen = new FullScreen ();
		
		IEnumerator Start ()
		{
			Toolbox.MovieTextureManager = this;
			while( !CustomPreference.isPreferenceComplete ) yield return null;
			
			// The trailing slash lets Load append a bare file name to form a full URL under the
			// persistent data folder.
			SetFileRootPath ("file:///" + Application.persistentDataPath + "/");
			// An empty root means that streaming-asset loads pass the file name through unchanged.
			SetStreamingAssetFileRootPath (string.Empty);
			
			_fullScreen.Start (transform);
		}
		
		/// <summary>
		/// ムービー再生時に必要なフォルダ設定 ダンロードフォルダなど
		/// </summary>
		public void SetFileRootPath (string rootPath)
		{
			fileRootPath = rootPath;
		}
		static public string fileRootPath { get; set; }
		
		public void SetStreamingAssetFileRootPath (string rootPath)
		{
			StreamingAssetfileRootPath = rootPath;
		}
		static public string StreamingAssetfileRootPath { get; set; }
		
		public FullScreen fullScreen {
			get {
				return _fullScreen;
			}
		}
		
		public class FullScreen
		{
			public delegate void MovieReady ();
			public delegate void MovieEnd ();
			
			private Transform _parent;
			
			/// <summary>
			/// SetCallbackReady and SetCallbackEnd add handlers to these public delegates, while
			/// assigning a field directly replaces all of its handlers.
			/// </summary>
			public MovieReady CallbackReady;
			public MovieEnd CallbackEnd;
			
			private MovieTexturePlayerFullScreen _player = new MovieTexturePlayerFullScreen ();
	
			public void Start (Transform parent)
			{
				_parent = parent;
				// The player's events are routed through OnReady and OnEnd, so handlers added to
				// CallbackReady or CallbackEnd later are still reached. This must run before Load,
				// because Load parents the player under the stored transform.
				_player.CallbackReady += OnReady;
				_player.CallbackEnd += OnEnd;
			}
		
			public void Load (string filename)
			{
				_player.SetParent (_parent);

				// The asset manager's streaming flag decides which static root is prefixed to the
				// file name.
				if (Toolbox.AssetManager._isUseStreamingAsset)
					_player.Load (MovieTextureManager.StreamingAssetfileRootPath + filename);
				else
					_player.Load (MovieTextureManager.fileRootPath + filename);
			}
		
			public void Unload ()
			{
				_player.Unload ();
			}
		
			public void Play ()
			{
				_player.Play ();
			}
		
			public void Stop ()
			{
				_player.Stop ();
			}
		
			public void Pause ()
			{
				_player.Pause ();
			}
		
			public void SetVolume (float volume)
			{
				_player.SetVolume (volume);
			}
		
			public int GetSeekPosition ()
			{
				return _player.GetSeekPosition ();
			}
		
			public int GetDuration ()
			{
				return _player.GetDuration ();
			}
		
			public int GetCurrentSeekPercent ()
			{
				return _player.GetCurrentSeekPercent ();
			}
		
			public void SeekTo (int seek)
			{
				_player.SeekTo (seek);
			}
			
			public bool IsReady ()
			{
				return _player.IsReady ();
			}
			public bool IsPlaying ()
			{
				return _player.IsPlaying ();
			}
			public bool IsPaused ()
			{
				return _player.IsPaused ();
			}
			public bool IsStopped ()
			{
				return _player.IsStopped ();
			}
			public bool IsFinished ()
			{
				return _player.IsFinished ();
			}
	
			public void SetCallbackReady (MovieReady callback)
			{
				CallbackReady += callback;
			}
		
			public void SetCallbackEnd (MovieEnd callback)
			{
				CallbackEnd += callback;
			}
		
			private void OnReady ()
			{
				if (CallbackReady != null) {
					CallbackReady ();	
				}
			}
		
			/// <summary>
			/// This method is public, so outside code can fire the end handlers as if playback had
			/// finished.
			/// </summary>
			public void OnEnd ()
			{
				if (CallbackEnd != null) {
					CallbackEnd ();
				}
			}
		}
	}
}
