/*
 * Fits a camera's viewport to the device screen against a 640-unit-wide design. Tall phones within
 * the expected aspect band get a full-screen view sized to the screen. Other shapes get a centred
 * 640:960 viewport, and a background camera is created to paint the bars.
 */
using UnityEngine;

public class MyUICamera : MonoBehaviour
{
    private const float SCREENW = 640.0f;
    private const float SCREENH = 960.0f;
    private const float SCREENH_L = 1136.0f;
    
    public Camera _camera;
    
    void Awake()
    {
        if (!_camera)
            _camera = GetComponent<Camera>();
        
        AdjustViewPort(_camera);
    }
    
    public static void AdjustViewPort(Camera camera)
    {
        var aspect = (float)Screen.height / (float)Screen.width;
        var targetAspect = SCREENH_L / SCREENW;
        // Example: a 1080x1920 screen gives 1.778, which is inside 1.5 to 1.825, and a size of
        // 1920*640/1080/2 = 568.9, capped to 568.
        if (aspect <= targetAspect + 0.05f 	// ハードウェア標準の端末は補正範囲外
            && aspect >= 1.5f) // iPad等の縦横比は補正しない。
        {
            // ６４０×１１３６に固定せず、現状のアスペクト比での表示エリアを調整する。
            var size = Screen.height * SCREENW / Screen.width * 0.5f;
            camera.orthographicSize = Mathf.Min(size, SCREENH_L * 0.5f);
            camera.aspect = (float)Screen.width / (float)Screen.height;
            camera.rect = new Rect(0, 0, 1, 1);
        }
        else
        {
            AdjustViewPortLetterBoxed(camera);
        }
    }

    private static void AllocClearCamera()
    {
        Logger.LogWarning ("allocate clearer...");
        // Reuses an existing root Clearer object, so repeated calls create at most one.
        GameObject clearer = GameObject.Find("/Clearer");
        Camera clearCamera = null;
        if (clearer == null)
        {
            clearer = new GameObject("Clearer");
            clearCamera = clearer.AddComponent<Camera>();
            clearCamera.orthographic = true;
            // A culling mask of 0 renders no objects, so this camera only clears the screen.
            clearCamera.cullingMask = 0;
            clearCamera.clearFlags = CameraClearFlags.Color;
            clearCamera.backgroundColor = new Color32(48, 23, 6, 255);
            clearCamera.depth = -100;
        }
    }
    
    public static void AdjustViewPortLetterBoxed()
    {
        AdjustViewPortSize(Camera.main, SCREENW / SCREENH);
    }

    private static void AdjustViewPortLetterBoxed(Camera camera)
    {
        AdjustViewPortSize(camera, SCREENW / SCREENH);
    }

    private static void AdjustViewPortSize(Camera camera, float aspect)
    {
        var currentAspect = (float)Screen.width / (float)Screen.height;
        var targetAspect = aspect;
        // An exact match returns before the clearer is created or the clear flags change.
        if (currentAspect == targetAspect)
            return;
        
        // A screen wider than 640:960 gets side bars: 768x1024 gives a width of 0.889 starting at
        // x 0.056.
        if (currentAspect > targetAspect)
        {
            var currentH = Screen.height / SCREENH;
            var currentW = SCREENW * currentH / Screen.width;
            camera.rect = new Rect((1 - currentW) * 0.5f, 0, currentW, 1);
        }
        else
        {
            // A narrower screen gets top and bottom bars: 1080x2400 gives a height of 0.675
            // starting at y 0.1625.
            var currentW = Screen.width / SCREENW;
            var currentH = SCREENH * currentW / Screen.height;
            camera.rect = new Rect(0, (1 - currentH) * 0.5f, 1, currentH);
        }
        
        AllocClearCamera();
        // The main camera stops clearing, so the clearer's solid colour, drawn first at depth
        // -100, fills the bars.
        camera.clearFlags = CameraClearFlags.Nothing;
    }
    
    private void AdjustOrthographicSize()
    {
        var targetAspect = SCREENW / SCREENH;
        var currentAspect = (float)Screen.width / (float)Screen.height;
        var addScale = targetAspect / currentAspect;
        // The size grows only for screens narrower than 640:960, so the full width fits; for
        // example, aspect 0.45 gives 711.
        if (targetAspect > currentAspect)
            _camera.orthographicSize = addScale * SCREENH * 0.5f;
    }
}
