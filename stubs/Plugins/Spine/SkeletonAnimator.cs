// Stand-in for the Spine runtime's SkeletonAnimator component (namespace Spine.Unity) and its Skeleton: no skeletal
// mesh is drawn; the skeleton holds the skin that is set by name.
using UnityEngine;

namespace Spine
{
	public class Skeleton
	{
		string skinName;

		public void SetSkin(string skinName) { this.skinName = skinName; }
	}
}

namespace Spine.Unity
{
	public class SkeletonAnimator : MonoBehaviour
	{
		Spine.Skeleton m_Skeleton;

		public Spine.Skeleton skeleton { get { if (m_Skeleton == null) m_Skeleton = new Spine.Skeleton(); return m_Skeleton; } }
	}
}
