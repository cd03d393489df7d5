/*
 * Drives touch input as a singleton: on initialization it builds five touch slots plus camera,
 * collision and UI managers, then enables all five slots. Each frame, Update advances every slot
 * before it updates the UI manager, so UI elements see this frame's touch state. The query methods
 * poll only the enabled slots and leave per-slot results in lists that stay valid until the same
 * query runs again. SetInput decides how many slots are live, and OnLoaded prunes stale camera,
 * collision and UI entries before unloading unused assets.
 */
using UnityEngine;
using System.Collections.Generic;
namespace MELVEFEN.Main.Utility
{
	public class FlInputManager:FlMonoSingleton<FlInputManager>
	{
		/// <summary>
		/// Chooses how SetInput sets the live slot count: None leaves every slot disabled, Current
		/// re-enables the count from the last call, Single enables one slot, and Multi enables the
		/// requested count.
		/// </summary>
		public enum InputTypes{
			None = 0,
			Current,
			Single,
			Multi,
		}

//--------------------------------------------------
// ╝░ë·
//--------------------------------------------------
// ╔ű
		int _inputCount;
		/// <summary>
		/// Holds one slot per possible touch, indexed from zero; its size is fixed at
		/// _maxInputCount, and only the first _inputCount slots are enabled and polled.
		/// </summary>
		List<FlInput> _inputList;
		/// <summary>
		/// Each of these lists is rebuilt by its matching Get call with one int-cast result per
		/// enabled slot, in slot order, so index i holds slot i's state.
		/// </summary>
		List<int> _downTypeList;
		List<int> _downLoopTypeList;
		List<int> _upTypeList;
		float _pinchStartDistance;
		bool _pinchFlag;

		public float _shortTouchTime = 0.1f;
		public float _longTouchTime = 1.0f;
		public float _slideStartDistance = (0.005f);

		/// <summary>
		/// Bounds that SetInput clamps the live slot count to.
		/// </summary>
		int _minInputCount = 1;
		int _maxInputCount = 5;

		FlCameraManager _cameraManager;
		FlCollisionManager _collisionManager;
		FlUIBaseManager _uiBaseManager;

		/// <summary>
		/// When true, the UI manager skips each element's automatic Update(true) call and only runs
		/// the force-update start and end calls around it.
		/// </summary>
		bool _enableUIManualUpdate;
//--------------------------------------------------
// é▓éÚé┴éŲé▓é├é▒é╚é╚é┴é├
//--------------------------------------------------
// ╔Î╗╝
		public List<FlInput> InputList{ get{ return _inputList; } }
		public float ShortTouchTime{ get{ return _shortTouchTime; } }
		public float LongTouchTime{ get{ return _longTouchTime; } }
		public float SlideStartDistance{ get{ return _slideStartDistance; } }
		public List<int> DownTypeList{ get{ return _downTypeList; } }
		public List<int> DownLoopTypeList{ get{ return _downLoopTypeList; } }
		public List<int> UpTypeList{ get{ return _upTypeList; } }
		public FlCameraManager CameraManager{ get{ return _cameraManager; } }
		public FlCollisionManager CollisionManager{ get{ return _collisionManager; } }
		public FlUIBaseManager UIBaseManager{ get{ return _uiBaseManager; } }
		public bool EnableUIManualUpdate{ get{ return _enableUIManualUpdate; } }
//--------------------------------------------------
// é▌é╚ē–ē─
//--------------------------------------------------
		public override void OnInitialize(){
			base.OnInitialize();
			Initilaize();

			// Must follow Initilaize, because SetInput indexes into the slot list; here it enables
			// all five slots.
			SetInput(InputTypes.Multi,5);
		}
		public override void OnLoaded(){
			base.OnLoaded();
			OptimizeAll();
		}
//--------------------------------------------------
// é©┴Śé╚ē–ē─
//--------------------------------------------------
		public void OptimizeAll(){
			_cameraManager.OptimizeAll();
			_collisionManager.OptimizeAll();
			_uiBaseManager.OptimizeAll();
			// Runs after the managers drop their stale references, so assets held only by those
			// entries can be freed.
			Resources.UnloadUnusedAssets();
		}

		void Update(){
			// Advances every slot, enabled or not, before the UI update that may read their state.
			for(int i=0;i<_inputList.Count;i++){
				_inputList[i].Update();
			}
			_uiBaseManager.Update();
		}
		void Initilaize(){
			_inputList = new List<FlInput>();
			for(int i=0;i<_maxInputCount;i++){
				FlInput input = new FlInput(this,i);
				_inputList.Add(input);
			}
			_downTypeList = new List<int>();
			_downLoopTypeList = new List<int>();
			_upTypeList = new List<int>();
			_cameraManager = new FlCameraManager();
			_collisionManager = new FlCollisionManager();
			_uiBaseManager = new FlUIBaseManager();
			_enableUIManualUpdate = false;
		}
//--------------------------------------------------
// é©┴ć¯é╚ē–ē─
//--------------------------------------------------
		public void SetInput(InputTypes inputType = InputTypes.Single,int inputCount = 2){
			// Disables every slot first, so a smaller count leaves no stale slot enabled; None
			// returns right after this with input fully off.
			SetEnableInput(false);

			if(inputType == InputTypes.None){
				return;
			}else if(inputType == InputTypes.Current){
			}else if(inputType == InputTypes.Single){
				_inputCount = 1;
			}else if(inputType == InputTypes.Multi){
				_inputCount = inputCount;
			}
			// Clamps the count to 1..5 whichever branch ran: Multi with 8 gives 5, Multi with 0
			// gives 1, and Current before any count was set starts from 0 and gives 1.
			_inputCount = Mathf.Min(_maxInputCount,_inputCount);
			_inputCount = Mathf.Max(_minInputCount,_inputCount);
			
			for(int i=0;i<_inputCount;i++){
				_inputList[i].SetEnable(true);
			}
		}
		void SetEnableInput(bool enable){
			for(int i=0;i<_inputList.Count;i++){
				_inputList[i].SetEnable(enable);
			}
		}
//--------------------------------------------------
// é╚é╝é╦éĘé»é­é╔éżé¾é║
//--------------------------------------------------
		public void SetEnableUIManualUpdate(bool enable){
			_enableUIManualUpdate = enable;
		}
//--------------------------------------------------
// é░é¬
//--------------------------------------------------
		public bool GetDown(Collider collision = null,Camera camera = null){
			bool anyDown = false;
			_downTypeList.Clear();
			// Polls only the enabled slots, so the list length equals _inputCount; the result is
			// true if any slot reports a press.
			for(int i=0;i<_inputCount;i++){
				FlInput.DownTypes t = _inputList[i].GetDown(collision,camera);
				_downTypeList.Add((int)t);
				if(t != FlInput.DownTypes.NotDown)anyDown = true;
			}
			return anyDown;
		}
		public bool GetDownLoop(Collider collision = null,Camera camera = null){
			bool anyLoop = false;
			_downLoopTypeList.Clear();
			for(int i=0;i<_inputCount;i++){
				FlInput.DownLoopTypes t = _inputList[i].GetDownLoop(collision,camera);
				_downLoopTypeList.Add((int)t);
				if(t != FlInput.DownLoopTypes.NotDownLoop)anyLoop = true;
			}
			return anyLoop;
		}
		public bool GetUp(Collider collision = null,Camera camera = null){
			bool anyUp = false;
			_upTypeList.Clear();
			for(int i=0;i<_inputCount;i++){
				FlInput.UpTypes t = _inputList[i].GetUp(collision,camera);
				_upTypeList.Add((int)t);
				if(t != FlInput.UpTypes.NotUp)anyUp = true;
			}
			return anyUp;
		}

		public bool GetDownSlide(Collider collision = null,Camera camera = null){
			bool result = false;
			for(int i=0;i<_inputCount;i++){
				bool b = _inputList[i].GetSlideStart(collision,camera,FlInput.SlideTypes.Both);
				if(b)result = true;
			}
			return result;
		}
		/// <summary>
		/// Uses GetKey, so this is true on every frame Escape is held, while the home and menu
		/// checks below fire only on the frame the key goes down.
		/// </summary>
		public bool GetBackDown(){
			if(Input.GetKey(KeyCode.Escape)){
				return true;
			}
			return false;
		}
		public bool GetHomeDown(){
			if(Input.GetKeyDown(KeyCode.Home)){
				return true;
			}
			return false;
		}
		public bool GetMenuDown(){
			if(Input.GetKeyDown(KeyCode.Menu)){
				return true;
			}
			return false;
		}
		

		public bool GetPinchDown(){
			_pinchFlag = false;
			return false;
		}
		public bool GetPinchLoop(){
			if(!_pinchFlag)return false;
			return false;
		}
		public bool GetPinchUp(){
			return false;
		}
	}
}
