/*
 * Refits the orthographic size of this camera every frame, in play and in the editor. The
 * reference aspect sets the size, so the visible area stays fitted as the screen shape changes.
 * The viewport is always kept full screen. After each refit, the camera's aspect is reset to
 * follow the screen.
 */
using UnityEngine;

/// <summary>
/// カメラのアスペクト比を横向き固定 orthographicで使用
/// カメラの位置のフックは無いので自分で移動すること
/// </summary>
[ExecuteInEditMode]
public class AspectCamera : MonoBehaviour
{

    //AspectRateのAspect初期化用
    public Vector2 aspect = new Vector2(4f, 3f);

    //AspectRateのカメラ格納用
    private Camera _camera;

    //背景用カメラ
    private static Camera _backgroundCamera;

    //比率保管用 1次計算保管用
    private float aspectRate;

    private int sizeVal = 1;
    [SerializeField]
    public Color32 backgroundColor = Color.black;

    /// <summary>
    /// 最初に1回呼ばれる
    /// </summary>
    void Start()
    {
        aspectRate = aspect.x / aspect.y;
        _camera = GetComponent<Camera>();
    }

    // Camera.rectがViewport座標なので、ピクセルからの変換が必要。
    private void UpdateScreenRate()
    {
        // Both ratios are height over width. For a 4:3 reference, normalAspect is 0.75.
        float normalAspect = aspect.y / aspect.x;
        float targetAspect = (float)Screen.height / (float)Screen.width;
        if (normalAspect > targetAspect)
        {
            // For a wider screen such as 1920x1080, targetAspect is 0.5625 and radio is 0.75, so
            // the size shrinks to 0.75.
            float radio = targetAspect / normalAspect;
            _camera.rect = new Rect(0, 0, 1f, 1f);
            _camera.orthographicSize = sizeVal * radio;
        }
        else
        {
            // For a taller screen such as 1024x1024, targetAspect is 1 and radio is 0.75, so the
            // size grows to about 1.33.
            float radio = normalAspect / targetAspect;
            _camera.rect = new Rect(0, 0, 1f, 1f);
            _camera.orthographicSize = sizeVal / radio;
        }
    }

    bool IsChangeAspect()
    {
        return _camera.aspect == aspectRate;
    }

    void Update()
    {
        UpdateScreenRate();
        _camera.ResetAspect();
    }  
}
