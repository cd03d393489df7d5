/*
 * One pooled screen effect under EffectMgr's container. Playing it shows it at a place, or on an object it
 * then follows (and turned toward another object or a camera), and restarts its particles, animations and
 * sound cue; it counts as playing while any of them runs. FadeOut stops the emission so the particles die
 * out; FadeIn turns it back on.
 */
using UnityEngine;

public class Effect : EffectIdx
{
	private EffectMgr.EffectType _type;
	private bool _isValid;
	private bool _isOn;
	private string _sePath;
	private GameObject _chaseObj;
	private GameObject _lookAtObj;
	private Camera _lookAtCamera;

	public void Init(EffectMgr.EffectType type, bool isValid, string sePath)
	{
		_type = type;
		_isValid = isValid;
		_sePath = sePath;
		_isOn = false;
		gameObject.SetActive(false);
	}

	public EffectMgr.EffectType GetEffectType() { return _type; }
	public bool IsOn() { return _isOn; }
	public GameObject GetGameObjIns() { return gameObject; }
	public GameObject GetChaseObjIns() { return _chaseObj; }

	public void Play()
	{
		Begin();
	}

	public void Play(Vector3 pos, Quaternion rot)
	{
		transform.position = pos;
		transform.rotation = rot;
		Begin();
	}

	public void Play(Vector3 pos, GameObject obj)
	{
		transform.position = pos;
		_chaseObj = obj;
		Begin();
	}

	public void Play(float posX, float posY)
	{
		Play(posX, posY, 0f);
	}

	/// <summary>
	/// At a place in the container (NGUI coordinates).
	/// </summary>
	public void Play(float posX, float posY, float posZ)
	{
		transform.localPosition = new Vector3(posX, posY, posZ);
		Begin();
	}

	public void PlayBuff(GameObject obj)
	{
		_chaseObj = obj;
		Begin();
	}

	public void StartLookAtEffect(GameObject fromObject, GameObject toObject)
	{
		_lookAtObj = toObject;
		PlayBuff(fromObject);
	}

	public void StartLookAtCameraEffect(GameObject fromObject, Camera toCamera)
	{
		_lookAtCamera = toCamera;
		PlayBuff(fromObject);
	}

	public bool IsPlay()
	{
		foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true))
		{
			if (p.IsAlive(false)) return true;
		}
		foreach (Animation a in GetComponentsInChildren<Animation>(true))
		{
			if (a.isPlaying) return true;
		}
		return false;
	}

	public void FadeIn()
	{
		SetEmission(true);
	}

	public void FadeOut()
	{
		SetEmission(false);
	}

	public void Off()
	{
		_isOn = false;
		_chaseObj = null;
		_lookAtObj = null;
		_lookAtCamera = null;
	}

	public void Stop()
	{
		foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true))
		{
			p.Stop(false);
			p.Clear(false);
		}
		foreach (Animation a in GetComponentsInChildren<Animation>(true))
		{
			a.Stop();
		}
		CriAtomSource se = GetComponent<CriAtomSource>();
		if (se != null)
		{
			se.Stop();
		}
		Off();
		gameObject.SetActive(false);
	}

	public void StopBuff()
	{
		Stop();
	}

	private void Begin()
	{
		if (!_isValid)
		{
			return;
		}
		_isOn = true;
		gameObject.SetActive(true);
		Follow();
		foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true))
		{
			p.Stop(false);
			p.Play(false);
		}
		foreach (Animation a in GetComponentsInChildren<Animation>(true))
		{
			a.Stop();
			a.Play();
		}
		CriAtomSource se = GetComponent<CriAtomSource>();
		if (se != null && !string.IsNullOrEmpty(_sePath))
		{
			se.Play(_sePath);
		}
	}

	private void SetEmission(bool enable)
	{
		foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true))
		{
			p.enableEmission = enable;
		}
	}

	private void Follow()
	{
		if (_chaseObj != null)
		{
			transform.position = _chaseObj.transform.position;
		}
		if (_lookAtObj != null)
		{
			transform.LookAt(_lookAtObj.transform);
		}
		else if (_lookAtCamera != null)
		{
			transform.LookAt(_lookAtCamera.transform);
		}
	}

	private void LateUpdate()
	{
		if (_isOn)
		{
			Follow();
		}
	}
}
