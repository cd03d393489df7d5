/*
 * Once GameMgr exists and the camera is found, this sets the camera's vertical field of view from
 * the screen shape a single time.
 */
using UnityEngine;

public class AspectCameraPerspective : MonoBehaviour
{
    private Camera m_camera;
    private bool m_isSetFOV;

    private void Start()
    {
        m_camera = GetComponent<Camera>();
    }

    private void Update()
    {
        if (!m_isSetFOV)
        {
            if (GameMgr.GetIns() != null)
            {
                if (m_camera != null)
                {
                    // This makes tan(half vertical FOV) equal height over width, which fixes the
                    // horizontal FOV at 90 degrees; for 1920x1080 the vertical FOV is about 58.7
                    // degrees.
                    m_camera.fieldOfView = Mathf.Atan2(1f, (float)Screen.width / (float)Screen.height) * Mathf.Rad2Deg * 2.0f;
                    m_isSetFOV = true;
                }
            }
        }
    }
}
