// The battle camera: the main 3D camera, the cut-in camera, its resting place and camera shakes as Vfx.
using UnityEngine;
using Wizard.Battle.View.Vfx;

public class BattleCamera : MonoBehaviour
{
	public Camera m_Camera;
	public Camera m_CutInCamera;

	public Vector3 BattleCameraPos { get; private set; }
	public Vector3 BattleCameraRot { get; private set; }

	void Awake()
	{
		if (m_Camera == null)
		{
			m_Camera = GetComponent<Camera>() ?? gameObject.AddComponent<Camera>();
		}
		BattleCameraPos = m_Camera.transform.localPosition;
		BattleCameraRot = m_Camera.transform.localEulerAngles;
	}

	// Takes another battle camera's lenses and resting place (a battle view's, for a manager made before the view opened).
	public void TakeLens(BattleCamera other)
	{
		other.m_Camera.transform.SetParent(transform, false);
		other.m_CutInCamera.transform.SetParent(transform, false);
		m_Camera = other.m_Camera;
		m_CutInCamera = other.m_CutInCamera;
		BattleCameraPos = other.BattleCameraPos;
		BattleCameraRot = other.BattleCameraRot;
	}

	// Shakes the camera by amount for time seconds after delay; returns at once, the shake runs on.
	public VfxBase ShakeCamera(Vector3 amount, float time, float delay = 0f)
	{
		return InstantVfx.Create(() =>
		{
			if (m_Camera != null)
			{
				iTween.ShakePosition(m_Camera.gameObject, iTween.Hash("amount", amount, "time", time, "delay", delay, "islocal", true));
			}
		});
	}

	// Stops any shake and puts the camera back on its resting place.
	public VfxBase ShakeComplete()
	{
		return InstantVfx.Create(() =>
		{
			if (m_Camera != null)
			{
				iTween.Stop(m_Camera.gameObject);
				m_Camera.transform.localPosition = BattleCameraPos;
				m_Camera.transform.localEulerAngles = BattleCameraRot;
			}
		});
	}
}
