/*
 * Per-child values that SharedParticleEmitter copies into the particle it emits at that child.
 */
using UnityEngine;

namespace Wizard
{
	public class UniqueParticleParam : MonoBehaviour 
	{
		public float angularVelocity;
		public Vector3 axisOfRotation;
		public Color32 color;
		public float lifeTime = 1.0f;
		public uint randomSeed;
		public float rotation;
		public float size = 1.0f;
		public float startLifeTime = 1.0f;
		public Vector3 velocity;
	}
}
