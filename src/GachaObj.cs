/*
 * Holds the gacha scene's camera, light, box, clan labels and two textures as Inspector-assigned
 * references and exposes each through a read-only property.
 */
using UnityEngine;

public class GachaObj : MonoBehaviour
{
    [SerializeField]
    private Camera m_GachaCamera;
    public Camera GachaCamera { get { return this.m_GachaCamera; } }
    [SerializeField]
    private GameObject m_GachaLight;
    public GameObject GachaLight { get { return this.m_GachaLight; } }
    [SerializeField]
    private GameObject m_GachaBox;
    public GameObject GachaBox { get { return this.m_GachaBox; } }

    [SerializeField]
    private GameObject m_ClanLabels;
    public GameObject ClanLabels { get { return this.m_ClanLabels; } }

    [SerializeField]
    private UITexture m_DarkSideTex;
    public UITexture DarkSideTex { get { return this.m_DarkSideTex; } }
    [SerializeField]
    private UITexture m_BgBlackTex;
    public UITexture BgBlackTex { get { return this.m_BgBlackTex; } }
}
