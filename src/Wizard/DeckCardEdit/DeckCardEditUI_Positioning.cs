// Lays the deck editor's card objects out on a grid under this transform and eases them towards their slots each frame.
using UnityEngine;

namespace Wizard.DeckCardEdit
{
	public class DeckCardEditUI_Positioning : MonoBehaviour
	{
		[SerializeField]
		int			m_columns = 4;						// 一行のカード数
		[SerializeField]
		Vector2		m_spacing = new Vector2(180, 240);	// セル間隔
		[SerializeField]
		float		m_speed = 0.3f;						// 1フレームで詰める割合 (0..1)

		GameObject[] m_objects = new GameObject[0];

		// Fraction of the remaining distance covered per frame (1 = jump).
		public float Speed { get { return m_speed; } set { m_speed = Mathf.Clamp01(value); } }
		// Shift of the whole grid (used to slide a page in or out).
		public Vector3 Offset { get; set; }

		// Sets the objects to lay out, in slot order.
		public void Change(GameObject[] objects)
		{
			m_objects = objects ?? new GameObject[0];
		}

		// Puts every object on its slot at once.
		public void Immediate()
		{
			Step(1f);
		}

		Vector3 SlotPosition(int index)
		{
			int columns = Mathf.Max(1, m_columns);
			return Offset + new Vector3((index % columns) * m_spacing.x, -(index / columns) * m_spacing.y, 0f);
		}

		void Step(float rate)
		{
			for (int i = 0; i < m_objects.Length; i++)
			{
				if (m_objects[i] == null)
				{
					continue;
				}
				Transform t = m_objects[i].transform;
				t.localPosition = Vector3.Lerp(t.localPosition, SlotPosition(i), rate);
			}
		}

		void Update()
		{
			Step(m_speed);
		}
	}
}
