// Base of the 3D battle fields (Arena, Castle, Volcano …): loads the field model, runs its opening, gimmicks, shakes and random actions.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Wizard;

public abstract class BackGroundBase : MonoBehaviour
{
	// field codes by FieldId (the asset names are bf_<code>_01, the sound sheets se_field_<code>)
	private static readonly string[] FieldCodes = { "----", "frst", "ocsl", "vlca", "plce", "ctdl", "hous", "labo", "gate", "arna" };

	public GameObject Field;
	public SetShaderGlobalColorBG SetShaderGlobalColorBG;
	public bool IsLoadDone;
	public bool IsFieldRandom;

	protected BattleMgrBase m_BtlMgrIns;
	protected BattleCamera m_BattleCamera;
	protected string m_Str3DFieldNo;
	protected string m_Str3DFieldPath;
	protected GameObject m_FieldModel;
	protected GameObject m_FieldParticles;
	protected string[] m_GimicAudioList;
	protected float m_RandomActionTime;
	protected Dictionary<string, GameObject> m_FieldObjDictionary = new Dictionary<string, GameObject>();
	protected Dictionary<string, Animator> m_FieldAnimatorDictionary = new Dictionary<string, Animator>();
	protected Dictionary<string, ParticleSystem> m_FieldParticleSystemDictionary = new Dictionary<string, ParticleSystem>();
	protected Dictionary<string, int> m_GimicCntDictionary = new Dictionary<string, int> { { "FieldGimic1", 0 }, { "FieldGimic2", 0 }, { "FieldGimic3", 0 } };

	private bool _shaking;

	public abstract int FieldId { get; }

	protected abstract void BattleFieldBuild();

	protected abstract IEnumerator RunFieldOpening();

	protected abstract IEnumerator RunFieldGimic(GameObject obj);

	protected abstract IEnumerator RunFieldShake();

	public abstract void StartFieldSetEffect(Vector3 pos);

	void Awake()
	{
		m_BtlMgrIns = BattleMgrBase.GetIns();
		m_BattleCamera = (m_BtlMgrIns != null) ? m_BtlMgrIns.m_BattleCamera : null;
		int id = FieldId;
		m_Str3DFieldNo = FieldCodes[(id >= 0 && id < FieldCodes.Length) ? id : FieldCodes.Length - 1];
		m_Str3DFieldPath = "bf_" + m_Str3DFieldNo + "_01";
		LoadFieldModel();
		BattleFieldBuild();
	}

	void Update()
	{
		if (IsLoadDone)
		{
			UpdateFieldRandom();
		}
	}

	// Puts the field prefab into the scene under the name BattleFieldBuild looks for.
	private void LoadFieldModel()
	{
		if (GameObject.Find(m_Str3DFieldPath) != null)
		{
			return;
		}
		var prefab = Cute.ResourcesManager.LoadObject<GameObject>(Cute.ResourcesManager.GetAssetTypePath(m_Str3DFieldPath, Cute.ResourcesManager.AssetLoadPathType.Background, true), true, false);
		if (prefab != null)
		{
			var field = UnityEngine.Object.Instantiate(prefab);
			field.name = m_Str3DFieldPath;
		}
	}

	// Waits (checking every interval seconds) until an object named path exists, then calls onFound.
	public static IEnumerator ObjectChecker(float interval, string path, Action onFound)
	{
		while (GameObject.Find(path) == null)
		{
			yield return new WaitForSeconds(interval);
		}
		if (onFound != null)
		{
			onFound();
		}
	}

	public void StartFieldOpening()
	{
		IsFieldRandom = false;
		BattleCoroutine.GetInstance().StartCoroutine(RunOpeningThenRandom());
	}

	private IEnumerator RunOpeningThenRandom()
	{
		yield return BattleCoroutine.GetInstance().StartCoroutine(RunFieldOpening());
		IsFieldRandom = true;
	}

	public void StartFieldGimic(GameObject obj)
	{
		if (!IsLoadDone || obj == null || !m_GimicCntDictionary.ContainsKey(obj.tag))
		{
			return;
		}
		BattleCoroutine.GetInstance().StartCoroutine(RunFieldGimic(obj));
	}

	public void StartFieldShake()
	{
		if (!IsLoadDone || _shaking)
		{
			return;
		}
		BattleCoroutine.GetInstance().StartCoroutine(RunShakeOnce());
	}

	private IEnumerator RunShakeOnce()
	{
		_shaking = true;
		yield return BattleCoroutine.GetInstance().StartCoroutine(RunFieldShake());
		_shaking = false;
	}

	// Tap sound of the area (the sheet of this field); subclasses add the area's effect.
	public virtual void StartFieldTapEffect(int areaId, Vector3 pos)
	{
		GameMgr.GetIns().GetSoundMgrIns().PlaySeByStr(string.Format("se_field_{0}_tap_{1}", m_Str3DFieldNo, areaId), "se_field_" + m_Str3DFieldNo);
	}

	// Counts down to the next random action; fields with random animations override this.
	public virtual void UpdateFieldRandom()
	{
		if (IsFieldRandom && m_RandomActionTime > 0f)
		{
			m_RandomActionTime = Mathf.Max(0f, m_RandomActionTime - Time.deltaTime);
		}
	}

	public void PlayBgm()
	{
		GameMgr.GetIns().GetSoundMgrIns().PlayBGM(Bgm.BGM_TYPE.BATTLE);
	}
}
