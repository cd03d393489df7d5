/*
 * Animates the alpha of this object's UIPanel, or else of a UIWidget that is added if absent,
 * along an AnimationCurve from _from to _to. PlayForward or PlayReverse arm the timer. Update
 * waits out _delayTime, maps elapsed time onto the curve and writes the alpha. At the curve's last
 * key it snaps to the end value and either stops or loops. _finishCallBack fires from Update once
 * a non-looping run ends.
 */
using UnityEngine;

/// <summary>
/// フェード値をペアレントオブジェクトに渡す
/// </summary>
public class UITweenAlpha : MonoBehaviour
{
	public delegate void FinishCallBack( UITweenAlpha in_FadeObject );

	/// <summary>
	/// フェーズ値 ( アニメーターのパラメータのようなもの )
	/// </summary>
    public float _value
    {
        get;
        private set;
    }

	/// <summary>
	/// アニメーションカーブ
	/// </summary>
    [SerializeField]
    public AnimationCurve _curve;

	/// <summary>
	/// 開始値
	/// </summary>
	public float _from;

	/// <summary>
	/// 終了値
	/// </summary>
	public float _to;

	/// <summary>
	/// ディレイタイム
	/// </summary>
	public float _delayTime;

	/// <summary>
	/// 終了時間
	/// </summary>
	public float _endTime;

	/// <summary>
	/// 繰り返し処理
	/// </summary>
	public bool _loop;

	// オブジェクトの親
	private UIPanel _panel;

	// ウィジェット
	private UIWidget _uiWidget;

	// 操作対象のUIRect
	private UIRect _rect;

	// イージングメソッド＋α
	private bool _isPlay;
	private bool _isEnd;
	private bool _isPlayFoward;
	private float _timer;

	public FinishCallBack _finishCallBack
	{
		get;
		set;
	}

	void Awake()
	{
		// オブジェクトの持っているパネルを親に返す
		_panel = base.gameObject.GetComponent<UIPanel>();

		// パネルを持っていたら
		if (_panel != null)
		{
			// UIのオブジェクトが点滅してしまう事実が発覚したんですよ
			// 点滅を回避する措置
			_rect = _panel;
		}
		else
		{
			// ウィジェットを親に返す
			_uiWidget = base.gameObject.GetComponent<UIWidget>();
			// ウィジェットもパネルもかから場合ウィジェットを保持
			if (_uiWidget == null && _panel == null)
			{
				_uiWidget = base.gameObject.AddComponent<UIWidget>();
			}

			// UIのオブジェクトが点滅してしまう事実が発覚したんですよ
			// 点滅を回避する措置
			_rect = _uiWidget;
		}
	}

   
	void Update()
	{
		if(_isPlay == true)
		{
			_timer += Time.deltaTime;

			// 待機時間の終了確認
			if (_timer >= _delayTime)
			{
				// Elapsed time after the delay is divided by the last key's time times _endTime,
				// then clamped to the last key's time. Example: with the last key at 1, _endTime
				// 0.5, delay 0.2 and timer 0.45, t = 0.25 / 0.5 = 0.5. A linear 0-to-1 curve with
				// _from 0 and _to 1 then gives alpha 0.5.
				float t = (_timer - _delayTime) / (_curve.keys[_curve.length - 1].time * _endTime);
				t = Mathf.Min(_curve.keys[_curve.length - 1].time, t);

				// 再生方向を判定
				if (_isPlayFoward == true)
				{
					_value = _from + (_to - _from) * _curve.Evaluate(t);
				}
				else
				{
					// Reverse play reads the curve backwards from its last key, still scaled
					// between _from and _to.
					_value = _from + (_to - _from) * _curve.Evaluate(_curve.keys[_curve.length - 1].time - t);
				}

				_rect.alpha = _value;

				// When the curve ends, the alpha is set exactly to the target. Looping resets the
				// timer to zero, so the delay is waited out again on every cycle.
				if (t >= _curve.keys[_curve.length - 1].time)
				{
					// 再生方向を判定
					if (_isPlayFoward == true)
					{
						_rect.alpha = _to;
					}
					else
					{
						_rect.alpha = _from;
					}

					// ループ判定
					if (_loop == false)
					{
						_isPlay     = false;
						_isEnd      = true;
					}
					else
					{
						_timer = 0f;
					}
				}
			}
		}

		// The callback runs once per end, then the flag is cleared.
		if(_isEnd == true)
		{
			if(_finishCallBack != null)
			{
				_finishCallBack(this);
			}

			_isEnd = false;
		}
	}


	/// <summary>
	/// 再生を中止する
	/// </summary>
	public void Cancel(bool isFrom = false, bool isTo = false)
	{
		// Stopping does not set _isEnd, so the finish callback is not called. If both flags are
		// true, isFrom wins.
		_isPlay = false;

		if (isFrom == true)
		{
			_rect.alpha = _from;
		}
		else if (isTo == true)
		{
			_rect.alpha = _to;
		}
	}

	/// <summary>
	/// 順方向に再生する
	/// _isReset = 値を初期値にリセットするのか
	/// </summary>
	public void PlayForward(bool isReset = false)
	{
		if (null == _curve)
		{
			return;
		}
        
		_isPlayFoward = true;
		if (isReset == true)
		{
			_rect.alpha = _from;
		}

        // ループしない場合
		if (_loop == false)
		{
			// 最終の段題でない場合 もしくは 
			// 再生する指示があった場合
			if (_rect.alpha != _to || isReset == true)
			{
				// A non-looping tween already at _to is not replayed without a reset. It only
				// raises _isEnd, so the finish callback still fires from the next Update.
				_isPlay = true;
				_timer  = 0f;
			}
			// 最終段地かリセットの指示がない
			else
			{
				_isEnd  = true;
			}
		}
		// ループ再生する場合
		else
		{
			_isPlay = true;
			_timer  = 0f;
		}
	}

	/// <summary>
	/// 逆向きに再生する
	/// </summary>
	public void PlayReverse(bool isReset = false)
	{
		if (null == _curve)
		{
			return;
		}

		_isPlayFoward = false;
		if (isReset == true)
		{
			_rect.alpha = _to;
		}

		if (_loop == false)
		{
			// Mirrors PlayForward: without a reset, a tween already at _from only signals its end.
			if (_rect.alpha != _from || isReset == true)
			{
				_isPlay = true;
				_timer  = 0f;
			}
			else
			{
				_isEnd  = true;
			}
		}
		else
		{
			_isPlay = true;
			_timer  = 0f;
		}
	}
}
