// Fades the global background shader colour (darkened while a card is being evolved or a target chosen).
using UnityEngine;

/// <summary>
/// Comments: Start and BeginFade reset the fade state, and Update moves _current toward _to by the
/// time elapsed since BeginFade, writing each step to the global shader colour.
/// </summary>
public class SetShaderGlobalColorBG : MonoBehaviour
{
	public Color colorNormal = Color.white;
	public Color colorDark = new Color(0.3f, 0.3f, 0.3f, 1f);
	public float fadeTime = 0.3f;
	public string globalColorName = "_GlobalColorBG";

	private Color _from;
	private Color _to;
	private Color _current;
	private float _elapsed;
	private bool _fading;

	public void Start()
	{
		_current = colorNormal;
		_fading = false;
		Shader.SetGlobalColor(globalColorName, _current);
	}

	public void ChangeGlobalShaderColorFadeIn()
	{
		BeginFade(colorDark);
	}

	public void ChangeGlobalShaderColorFadeOut()
	{
		BeginFade(colorNormal);
	}

	private void BeginFade(Color to)
	{
		// The fade starts from the colour shown now, so reversing a fade halfway carries on from
		// where it stopped; _elapsed restarts, so the whole fadeTime is used again.
		_from = _current;
		_to = to;
		_elapsed = 0f;
		_fading = true;
	}

	void Update()
	{
		if (!_fading)
		{
			return;
		}
		_elapsed += Time.deltaTime;
		// With fadeTime 0.3 and 0.15 s elapsed, t is 0.5 (halfway). A fadeTime of zero or less
		// jumps straight to the target.
		float t = (fadeTime <= 0f) ? 1f : Mathf.Clamp01(_elapsed / fadeTime);
		_current = Color.Lerp(_from, _to, t);
		Shader.SetGlobalColor(globalColorName, _current);
		// The fade ends only after the exact target colour (t = 1) has been written.
		_fading = t < 1f;
	}
}
