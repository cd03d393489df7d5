/*
 * Motion helpers: Bezier paths for iTween, easing curves, a direction from an angle, setting a layer on a
 * whole hierarchy and tinting every particle system under an object.
 */
using System;
using UnityEngine;

public class MotionUtils
{
	public enum EaseType
	{
		QuadIn,
		QuadOut,
		easeInCirc,
		easeOutCirc,
		EaseOutCirc = easeOutCirc,
	}

	/// <summary>
	/// divide+1 points on the quadratic Bezier curve from p0 to p2 with control point p1.
	/// </summary>
	public static Vector3[] GetBezierQuad(Vector3 p0, Vector3 p1, Vector3 p2, int divide = 10)
	{
		Vector3[] path = new Vector3[divide + 1];
		for (int i = 0; i <= divide; i++)
		{
			float t = (float)i / divide;
			float u = 1f - t;
			path[i] = u * u * p0 + 2f * u * t * p1 + t * t * p2;
		}
		return path;
	}

	/// <summary>
	/// divide+1 points on the cubic Bezier curve from p0 to p3 with control points p1 and p2.
	/// </summary>
	public static Vector3[] GetBezierCubic(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, int divide = 10)
	{
		Vector3[] path = new Vector3[divide + 1];
		for (int i = 0; i <= divide; i++)
		{
			float t = (float)i / divide;
			float u = 1f - t;
			path[i] = u * u * u * p0 + 3f * u * u * t * p1 + 3f * u * t * t * p2 + t * t * t * p3;
		}
		return path;
	}

	/// <summary>
	/// The eased value of t (0..1, clamped).
	/// </summary>
	public static float GetEase(float t, EaseType type)
	{
		t = Mathf.Clamp01(t);
		switch (type)
		{
		case EaseType.QuadIn:
			return t * t;
		case EaseType.QuadOut:
			return -t * (t - 2f);
		case EaseType.easeInCirc:
			return 1f - Mathf.Sqrt(1f - t * t);
		default:
			return Mathf.Sqrt(1f - (t - 1f) * (t - 1f));
		}
	}

	/// <summary>
	/// The unit vector in the XY plane at angle degrees from +X.
	/// </summary>
	public static Vector3 GetPositionByAngle(float angle)
	{
		float rad = angle * Mathf.Deg2Rad;
		return new Vector3(Mathf.Cos(rad), Mathf.Sin(rad), 0f);
	}

	public static void SetLayerAll(GameObject obj, int layer)
	{
		obj.layer = layer;
		foreach (Transform child in obj.transform)
		{
			SetLayerAll(child.gameObject, layer);
		}
	}

	/// <summary>
	/// Sets the start colour of every particle system under obj, then lets onEach adjust each one.
	/// </summary>
	public static void ChangeParticleSystemColor(GameObject obj, Color color, Action<ParticleSystem> onEach = null)
	{
		foreach (ParticleSystem ps in obj.GetComponentsInChildren<ParticleSystem>(true))
		{
			ps.startColor = color;
			if (onEach != null)
			{
				onEach(ps);
			}
		}
	}
}
