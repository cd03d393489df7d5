/*
 * Adds one Unity collider to a given game object, chosen by the stored collision type and sized
 * from the root's base null size times the stored scale. The four property wrappers expose the
 * serialized fields, and CreateHierarchy reads them to pick the component and set its size and
 * position. Two types use 3D physics colliders and two use 2D ones, so the chosen type also
 * decides which physics system sees the object.
 */
using UnityEngine;
using System;

namespace MELVEFEN.Main
{
	/// <summary>
	/// 当たり判定パラメータ
	/// </summary>
	[Serializable]
	public class FlCollisionParameter {

		/// <summary>
		/// 当たり判定型
		/// </summary>
		public FlCollisionTypes _collisionType;

		/// <summary>
		/// オフセット幅
		/// </summary>
		public Vector3 _offset = Vector3.zero;
		
		/// <summary>
		/// スケール
		/// </summary>
		public float _scale;

		/// <summary>
		/// スルーON/OFF
		/// </summary>
		public bool _through = false;

		/// <summary>
		/// 当たり判定型
		/// </summary>
		public FlCollisionTypes CollisionType {
			get { return _collisionType; }
			set { _collisionType = value; }
		}

		/// <summary>
		/// スケール
		/// </summary>
		public float Scale {
			get { return _scale; }
			set { _scale = value; }
		}

		/// <summary>
		/// オフセット
		/// </summary>
		public Vector3 Offset {
			get { return _offset; }
			set { _offset = value; }
		}

		/// <summary>
		/// スルーON/OFF
		/// </summary>
		public bool Through {
			get { return _through; }
			set { _through = value; }
		}

		/// <summary>
		/// ヒエラルキー生成
		/// </summary>
		/// <param name="root">ルート</param>
		/// <param name="parentGameObject">親ゲームオブジェ</param>
		public void CreateHierarchy(FlRoot root, GameObject parentGameObject)
		{
			// Only one collider is ever added per call, and a type other than these four adds
			// none.
			if(CollisionType == FlCollisionTypes.Square) {
				// 四角
				BoxCollider boxCollider = parentGameObject.AddComponent<BoxCollider>();
				// The box is flat, with a fixed depth of 0.01 on z; with a base size of 100 and a
				// scale of 0.5 it becomes 50 × 50 × 0.01.
				boxCollider.size = new Vector3(root.Parameter.BaseNullSize * Scale, root.Parameter.BaseNullSize * Scale, 0.01f);
				boxCollider.center = Offset;
			} else if(CollisionType == FlCollisionTypes.Circle) {
				// 円
				SphereCollider sphereCollider = parentGameObject.AddComponent<SphereCollider>();
				// The scaled base size is treated as a diameter, so a base of 100 at a scale of
				// 0.5 gives a radius of 25.
				sphereCollider.radius = root.Parameter.BaseNullSize * Scale * 0.5f;
				sphereCollider.center = Offset;
			} else if(CollisionType == FlCollisionTypes.Square2D) {
				// 四角
				BoxCollider2D boxCollider = parentGameObject.AddComponent<BoxCollider2D>();
				boxCollider.size = new Vector2(root.Parameter.BaseNullSize, root.Parameter.BaseNullSize) * Scale;
				// 2D colliders take a Vector2 offset, so the z of Offset is dropped here and in
				// the circle case below.
				boxCollider.offset = new Vector2(Offset.x, Offset.y);
			} else if(CollisionType == FlCollisionTypes.Circle2D) {
				// 円
				CircleCollider2D circleCollider = parentGameObject.AddComponent<CircleCollider2D>();
				circleCollider.radius = root.Parameter.BaseNullSize * Scale * 0.5f;
				circleCollider.offset = new Vector2(Offset.x, Offset.y);
			}
		}
	}
}
