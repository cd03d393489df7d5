// The parts of a card prefab (labels, meshes, frame effects, collider) a card view switches and fills in.
using UnityEngine;

public class CardTemplate : MonoBehaviour
{
	public GameObject CardWrapObjTemp;
	public GameObject CardNormalTemp;
	public GameObject NormalCardBaseMeshTemp;
	public GameObject FieldNormalMeshTemp;
	public GameObject FieldEvolMeshTemp;
	public GameObject SkillIconTemp;
	public LODGroup CardNormalLodGroup;
	public UILabel NormalCostLabelTemp;
	public UILabel NormalNameLabelTemp;
	public UILabel NormalAtkLabelTemp;
	public UILabel NormalLifeLabelTemp;
	public UILabel AtkLabelTemp;
	public UILabel LifeLabelTemp;
	public GameObject FrameEffectHandCard;
	public GameObject FrameEffectNormal;
	public GameObject FrameEffectEvolve;
	public GameObject _spellBoostFrameEffect;
	public BoxCollider Collider;

	void Awake()
	{
		if (Collider == null)
		{
			Collider = GetComponentInChildren<BoxCollider>();
		}
	}
}
