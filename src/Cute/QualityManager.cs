/*
 * Rates the device into GPU, memory, asset, sound, movie and overall game quality levels, and
 * controls the rendering resolution. Start waits for the save data manager, runs Initialize, and
 * only then registers itself in Toolbox. While no instance is registered, the static getters fall
 * back to Level_1. Initialize checks memory before asset, sound and movie, because those levels
 * derive from it, and runs InitializeGameQuality last. InitializeGameQuality also captures the
 * device resolution once and caps it at 1280 pixels. Resolution changes start from that captured
 * size, and OnDestroy restores it.
 */
using UnityEngine;
using System.Collections;

namespace Cute
{
	public class QualityManager : MonoBehaviour, IManager
	{
	    public enum GPUQualityLevel
		{
			Level_1	= 0,
			Level_2	= 1,
			Level_3	= 2,
			Level_4	= 3,
		};
		
		public enum GameQualityLevel
		{
			Level_1 = 0,
			Level_2 = 1,
			Level_3 = 2,
			Level_4 = 3,
		}; 
		
		public enum AssetQualityLevel
		{
			None	= 0,
			Level_1 = 1,
			Level_2 = 2,
			Max 	= 3
		};
			
		public enum SoundQualityLevel
		{
			None,
			Level_1 = 1,
			Level_2 = 2,
			Max  	= 3
		};
		
		public enum MemoryQualityLevel
		{
			Level_1 = 0,
			Level_2 = 1,
		};
		
		public enum MovieQualityLevel
		{
			None 	= 0,
			Level_1 = 1,
			Level_2 = 2,
			Max 	= 3
		};

		//アウトラインのオンオフ用
		public enum OutLineLevel
		{
			OutLine_On = 0,
			OutLine_Off = 1,
		};
		
		private GPUQualityLevel 		_gpuQualityLevel;
		private AssetQualityLevel		_assetQualityLevel;
		private SoundQualityLevel		_soundQualityLevel;
		private MovieQualityLevel		_movieQualityLevel;
		private MemoryQualityLevel		_memoryQualityLevel;
		
		/// <summary>
		/// Ensures the device resolution is captured only on the first InitializeGameQuality.
		/// </summary>
		private bool 					_isDeviceResolutionSetting = false;
		private GameQualityLevel 		_gameQualityLevel;
		/// <summary>
		/// The screen size captured at first initialisation, before any limiting. OnDestroy and
		/// ChangeResolutionToDeviceSetting return to it.
		/// </summary>
		private Vector2 				_deviceResolution = Vector2.zero;
		/// <summary>
		/// The resolution the game currently renders at, after the 1280 cap and any rate reduction.
		/// </summary>
		private Vector2 				_gameResolution = Vector2.zero;

		//アウトラインの:me決めようフラグ
		private OutLineLevel 			_outlineLevel;
		
		/// <summary>
		/// The last rate passed to ChangeResolution with saveratio true, which
		/// ChangeResolutionFixedBack returns to. A value of 1.0 means the full capped size.
		/// </summary>
		private float                   _LowScreenRatio = 1.0f;
		
		/// <summary>
		/// Measured in megabytes and compared against SystemInfo.systemMemorySize.
		/// </summary>
		readonly private float			_lowMemoryAmount = 512;
		
		public Vector2 deviceResolution {
			get { return _deviceResolution; }
		}
		
		public Vector2 gameResolution {
			get { return _gameResolution; }
		}
		void Awake()
		{
		}
		
		IEnumerator Start()
		{
			while( Toolbox.SavedataManager == null ) yield return 0;
		
            // Runs before this instance is put in Toolbox. Unless Toolbox already holds an
            // instance, the static setters called inside see none and do nothing. The fields are
            // assigned directly beforehand, so the levels still hold, but the sound level is not
            // written to save data at this point.
            Initialize();
			
			Toolbox.QualityManager = this;
		}
		
		// ゲーム終了時、必要なリソースウインドウサイズに戻すこと
		void OnDestroy()
		{
			// Puts the screen back to the size captured at start-up.
			Screen.SetResolution((int)_deviceResolution.x, (int)_deviceResolution.y, DeviceManager.isFullScreen);
		}
		
        /// <summary>
        /// これはサウンドクオリティ関係の初期化の間違い。
		/// ハード毎でなく、ゲーム個別で管理してください
        /// </summary>
		public void Initialize()
        {
            // 全製ではESF使用のためAssetManagerの準備前にアクセスすると不具合が起きる
            CheckGPUQuality();
            CheckMemoryQuality();
            CheckAssetQuality();
            CheckSoundQuality();
            CheckMovieQuality();

			InitializeGameQuality();
        }
		
		private void CheckGPUQuality()
		{
            // Any GPU name that matches none of the checks below stays at Level_1.
            _gpuQualityLevel = GPUQualityLevel.Level_1;
			string devicegpu = SystemInfo.graphicsDeviceName;
		
			if(devicegpu.Contains("Adreno"))
	        {
	            // Names are matched by substring. "Adreno (TM) 330" gives Level_3, while an Adreno
	            // name with no 2, 3 or 4 series match keeps Level_1.
	            if(devicegpu.Contains("Adreno (TM) 2") || devicegpu.Contains("Adreno 2")) {
	                _gpuQualityLevel = GPUQualityLevel.Level_1;
	            } else if(devicegpu.Contains("Adreno (TM) 3") || devicegpu.Contains("Adreno 3")) {
	                _gpuQualityLevel = GPUQualityLevel.Level_3;
	            } else if(devicegpu.Contains("Adreno (TM) 4") || devicegpu.Contains("Adreno 4")) {
	                _gpuQualityLevel = GPUQualityLevel.Level_4;
	            }
	        }
	        else if(devicegpu.Contains("Mali"))
	        {
	            // "Mali-400 MP" gives Level_2, "Mali-T628" gives Level_3 and "Mali-T760" gives
	            // Level_4. Other Mali names keep Level_1.
	            if(devicegpu.Contains("400")) {
	                _gpuQualityLevel = GPUQualityLevel.Level_2;
	            } else if(devicegpu.Contains("T6")) {
	                _gpuQualityLevel = GPUQualityLevel.Level_3;
	            } else if(devicegpu.Contains("T7")) {
	                _gpuQualityLevel = GPUQualityLevel.Level_4;
	            }
	        }
	        else if(devicegpu.Contains ("NVIDIA")) 
	        {
	            // Tegra 3 is tested before the broader "NVIDIA Tegra" match, so it gets Level_2.
	            // Any other name containing "NVIDIA Tegra" lands on Level_3.
	            if(devicegpu.Contains("Tegra 3")) {
	                _gpuQualityLevel = GPUQualityLevel.Level_2;
	            } else if(devicegpu.Contains("K1")) {
	                _gpuQualityLevel = GPUQualityLevel.Level_3;
	            } else if(devicegpu.Contains("NVIDIA Tegra")) {
	                _gpuQualityLevel = GPUQualityLevel.Level_3;
	            }
	        }
			
			//iPad3/iPod5は機種で分ける
			else if (devicegpu.Contains ("PowerVR"))
			{
				// Every PowerVR GPU stays at the lowest level.
				_gpuQualityLevel = GPUQualityLevel.Level_1;
			}
			
		}
		
		private void CheckMemoryQuality()
		{
			int memAmount = SystemInfo.systemMemorySize;
			// The comparison is strictly greater, so a device reporting exactly 512 MB gets
			// Level_1.
			if(memAmount > _lowMemoryAmount){
				_memoryQualityLevel = MemoryQualityLevel.Level_2;
	        }else{
				_memoryQualityLevel = MemoryQualityLevel.Level_1;
			}			
		}
		
		private void CheckAssetQuality()
		{
			// Low memory maps to asset Level_1, and anything else maps to Level_2.
			_assetQualityLevel = (_memoryQualityLevel == MemoryQualityLevel.Level_1)? (AssetQualityLevel.Level_1) : (AssetQualityLevel.Level_2);
			SetAssetQualityLevel(_assetQualityLevel);
		}
		
		private void CheckSoundQuality()
		{
            int soundQuality = Toolbox.SavedataManager.GetInt("SOUNDQUALIY",0);
			// 0 is the default for a missing key and means no choice was saved. Any other value is
			// cast straight to the enum.
			if ( soundQuality != 0)
			{
				_soundQualityLevel = (SoundQualityLevel)soundQuality;	
			}
			else
			{
				_soundQualityLevel = (_memoryQualityLevel == MemoryQualityLevel.Level_1)? (SoundQualityLevel.Level_1) : (SoundQualityLevel.Level_2);
			}
			SetSoundQualityLevel(_soundQualityLevel);
		}
		
		private void CheckMovieQuality()
		{
			_movieQualityLevel = (_memoryQualityLevel == MemoryQualityLevel.Level_1)? (MovieQualityLevel.Level_1) : (MovieQualityLevel.Level_2);
		}

		public static GPUQualityLevel GetGPUQualityLevel()
		{
			if ( Toolbox.QualityManager == null ) return GPUQualityLevel.Level_1;

			return Toolbox.QualityManager._gpuQualityLevel;		
		}
		
		public static MemoryQualityLevel GetMemoryQualityLevel()
		{
			if ( Toolbox.QualityManager == null ) return MemoryQualityLevel.Level_1;

			return Toolbox.QualityManager._memoryQualityLevel;
		}
		
		public static void SetAssetQualityLevel(AssetQualityLevel _AssetQualityLevel)
		{
		    if ( Toolbox.QualityManager != null )
			{
				Debug.Log("Set up asset bundle quality level as :" + _AssetQualityLevel.ToString());
				Toolbox.QualityManager._assetQualityLevel = _AssetQualityLevel;
		    }
		}
		
		public static AssetQualityLevel GetAssetQualityLevel()
		{
			if ( Toolbox.QualityManager == null ) return AssetQualityLevel.Level_1;

			return Toolbox.QualityManager._assetQualityLevel;
		}
		
		public static void SetSoundQualityLevel(SoundQualityLevel _SoundQualityLevel)
		{
		    if ( Toolbox.QualityManager != null )
			{
				Debug.Log("Set up sound quality level as :" + _SoundQualityLevel.ToString());
				Toolbox.QualityManager._soundQualityLevel = _SoundQualityLevel;
				// Every change made while an instance is registered is saved under the same key
				// that CheckSoundQuality reads.
				Toolbox.SavedataManager.SetInt("SOUNDQUALIY",(int)Toolbox.QualityManager._soundQualityLevel);
		    }
		}
		
		public static SoundQualityLevel GetSoundQualityLevel()
		{
			if ( Toolbox.QualityManager == null ) return SoundQualityLevel.Level_1;
			
			return Toolbox.QualityManager._soundQualityLevel;
		}
		
		public static void SetMovieQualityLevel(MovieQualityLevel _MovieQualityLevel)
		{
		    if ( Toolbox.QualityManager != null )
			{
				Debug.Log("Set up movie quality level as : " + _MovieQualityLevel.ToString());
				Toolbox.QualityManager._movieQualityLevel = _MovieQualityLevel;
		    }
		}
		
		public static MovieQualityLevel GetMovieQualityLevel()
		{
			if ( Toolbox.QualityManager == null ) return MovieQualityLevel.Level_1;
			
			return Toolbox.QualityManager._movieQualityLevel;
		}
		
		/// <summary>
		/// ゲーム内の解像度を制限する
		///デバイスのサイズでなくゲーム内計算上の解像度として保存します
		/// </summary>
		public void LimitResolution()
		{
			_gameResolution = _deviceResolution;
		
            // Caps the longer side at 1280 while keeping the aspect ratio, so 2048x1536 scales by
            // 0.625 to 1280x960. Smaller screens keep the device size, and the screen is not
            // touched.
            if(_deviceResolution.x > 1280 || _deviceResolution.y > 1280)
            {
                float fLimitScale = 1280.0f / Mathf.Max(_deviceResolution.x, _deviceResolution.y);
                _gameResolution = new Vector2(_deviceResolution.x * fLimitScale, _deviceResolution.y * fLimitScale);

                Screen.SetResolution((int)_gameResolution.x, (int)_gameResolution.y, DeviceManager.isFullScreen);
            }
		}
		
		/// <summary>
		/// デバイスとゲームの解像度と比較し、任意のレートに下げる
		/// </summary>
		/// <param name='rate'>
		/// 0〜1
		/// </param>
		/// <param name='saveratio'>
		/// _LowScreenRatioに数値を保存するか否か
		/// </param>
		public void ChangeResolution(float rate, bool saveratio = true)
		{
			// Resetting to the capped device size first means rates do not compound: two calls
			// with 0.5 give half size, not a quarter.
			LimitResolution();
			
			if( saveratio )
			{
				_LowScreenRatio = rate;
			}
			
			float nnn = _gameResolution.x * rate;
			
			// ratio equals rate for any non-zero width, so a rate of 0.5 on 1280x960 gives
			// 640x480.
			float ratio = (nnn/ _gameResolution.x );
			
			ChangeResolution( (int)(_gameResolution.x * ratio), (int)(_gameResolution.y * ratio), DeviceManager.isFullScreen);
			
		}
		
		/// <summary>
		/// Sets the game resolution to the given size.
		/// </summary>
		public void ChangeResolution(int width, int height, bool fullScreen)
		{
			_gameResolution = new Vector2(width, height);
			
			Screen.SetResolution( width, height, fullScreen);
		}
		
		
		public void ChangeResolutionToDeviceSetting()
		{
			// Drops both the 1280 cap and any rate reduction.
			_gameResolution = _deviceResolution;
		
			Screen.SetResolution( (int)_gameResolution.x, (int)_gameResolution.y, DeviceManager.isFullScreen);
		}
		
		
		private void InitializeGameQuality()
		{
			Debug.Log("####### InitializeGameQuality #######");
						
			// The game level mirrors the GPU level one to one.
			if(_gpuQualityLevel == GPUQualityLevel.Level_4)
			{
				_gameQualityLevel = GameQualityLevel.Level_4;
			}
			else if(_gpuQualityLevel == GPUQualityLevel.Level_3)
			{
				_gameQualityLevel = GameQualityLevel.Level_3;
			}
			else if(_gpuQualityLevel == GPUQualityLevel.Level_2)
			{
				_gameQualityLevel = GameQualityLevel.Level_2;
			}
			else
			{
				_gameQualityLevel = GameQualityLevel.Level_1;
			}
			
			// Low memory overrides the GPU, so a Level_4 GPU with 512 MB still runs at game
			// Level_1.
			if(_memoryQualityLevel == MemoryQualityLevel.Level_1)
			{
				_gameQualityLevel = GameQualityLevel.Level_1;
			}
			
			if(!_isDeviceResolutionSetting)
			{
				// Read before LimitResolution changes the screen, so this is the native size.
				_deviceResolution = new Vector2(Screen.width, Screen.height);
				LimitResolution();
				
				
				// 解像度をいじるのはサウンドクオリティ関係というか
				// 設定周りだがここでしかいじっていないようなので注意
				
				
				_isDeviceResolutionSetting = true;
			}
			
			// GPU Level_1 and Level_2 drop sound to Level_1 unless a choice was saved. This
			// overrides the level CheckSoundQuality derived from memory.
			if(_gpuQualityLevel <= QualityManager.GPUQualityLevel.Level_2)
			{
				if( Toolbox.SavedataManager.GetInt("SOUNDQUALIY",0) == 0 )
				{
					_soundQualityLevel = SoundQualityLevel.Level_1;
					SetSoundQualityLevel(SoundQualityLevel.Level_1);
				}
			}
			
			DecideDeviceSetting();
			
			
			Debug.Log("####### InitializeGameQuality END #######");
				
		}
		
		private void DecideDeviceSetting()
		{
			
			// Outlines are turned off only for PowerVR SGX 540. Every other GPU keeps OutLine_On,
			// which is the enum's zero value and so the field's default.
			string devicegpu = SystemInfo.graphicsDeviceName;
			
			
			//iPad3/4 不具合修正
			if ((devicegpu.Contains ("PowerVR")&&(devicegpu.Contains ("SGX 540"))) )
			{
				//アウトライン
				_outlineLevel = OutLineLevel.OutLine_Off;
				
				Debug.Log("####### InitializeGameQuality SGX 540 SET #######");
				
			}
			
		}
		
		/// <summary>
		/// ユーザー側で任意の描画品質を記録する.保存は未実装
		/// </summary>
		public void SetGameQualityLevel( GPUQualityLevel level)
		{
			_gpuQualityLevel = level;
			// The cast relies on both enums sharing the values 0 to 3, so GPU Level_3 becomes game
			// Level_3.
			_gameQualityLevel = (GameQualityLevel)level;
		}
		
		
		/// <summary>
		/// 記録された描画品質を返す。
		/// GPUレベルから機種パック等の処理に置き換えて使われていたため、
		/// こちらを使用してください。
		/// </summary>
		public GameQualityLevel GetGameQualityLevel()
		{return _gameQualityLevel;}
		
		/// <summary>
		/// 全製環境変更で動きの軽くする耐久処理
		/// アウトゲーム動画＋エフェクトの多い部分があまりに重いので、
		/// 動画の解像度の縮小を行う。
		/// </summary>
		public void ChangeResolutionFixedHalf()
		{
			if(_gpuQualityLevel <= QualityManager.GPUQualityLevel.Level_2)
			{
				// Passing saveratio as false keeps _LowScreenRatio, so ChangeResolutionFixedBack
				// can restore the last chosen rate. Higher GPU levels are left untouched.
				ChangeResolution(0.5f, false);
			}
		}
		
		/// <summary>
		/// 全製環境変更で動きの軽くする耐久処理
		/// ChangeResolutionFixedHalfで保存された解像度に戻す。
		/// アウトゲーム動画＋エフェクトの多い部分があまりに重いので、
		/// 動画の解像度の縮小を行う。
		/// </summary>
		public void ChangeResolutionFixedBack()
		{
			if(_gpuQualityLevel <= QualityManager.GPUQualityLevel.Level_2)
			{
				// If no earlier rate was saved, this is 1.0, which gives the full capped size.
				ChangeResolution(_LowScreenRatio);
			}
		}


		//アウトラインの取得
		public OutLineLevel GetOutLineLevel()
		{
			return _outlineLevel;
		}
		
	}
}
