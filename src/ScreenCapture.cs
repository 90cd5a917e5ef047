using UnityEngine;
using System.Collections;


using System.Collections.Generic;

/// <summary>
/// Editor debug helper that renders the assigned camera offscreen and writes the result as a PNG
/// named after the current map's file info.
/// </summary>
public class ScreenCapture : MonoBehaviour
{
	public int readPosX;
	public int readPosY;
  public Camera _camera;
  private bool isCapturing;
	#region UNITY_CALLBACKS

  public int resWidth = 640; 
  public int resHeight = 800;
  
	static ScreenCapture _instance = null;
	public static ScreenCapture instance { get { return _instance; } }
	void Awake(){
		_instance = this;
	}
	#endregion
	
		/// <summary>
		/// The width and height arguments are not used; the name comes only from MapInfoTool, so a
		/// second capture of the same map overwrites the first file.
		/// </summary>
		public static string ScreenShotName(int width, int height) {
    return string.Format("Screenshots/{0}.png", 
                         MapInfoTool.instance.GetFileInfo());
  }

	
	public void TakeScreenShot() {
        // The flag keeps a second coroutine from starting while one is still waiting for end of
        // frame; MapInfoTool is required because the file name comes from it.
        if(isCapturing || MapInfoTool.instance == null){ return; }
        Logger.Log("TakeScreenShot");
		if(!System.IO.Directory.Exists ("Screenshots"))
		{
			System.IO.Directory.CreateDirectory("Screenshots");			
		}

		StartCoroutine("_takeScreenShot");
	}

    /// <summary>
    /// The capture area is resWidth by resHeight starting at readPosX, and readPosX plus resWidth
    /// must stay within the 2000-pixel-wide render target or ReadPixels reads outside it.
    /// </summary>
    public IEnumerator _takeScreenShot()
    {
      isCapturing = true;
		
		
		// wait for graphics to render
		yield return new WaitForEndOfFrame();
		
        //// create a texture to pass to encoding 
        RenderTexture rt = new RenderTexture(2000, resHeight, 24); 
        //// put the camera's image in the texture 
        _camera.targetTexture = rt; 
        // Render is called while the render texture is the camera's target, so the pixels come
        // from this forced render rather than from the screen.
        _camera.Render(); 
     
        //// make a new texture and read the active Render Texture into it 
        RenderTexture.active = rt; 
        Texture2D screenShot = new Texture2D(resWidth, resHeight, TextureFormat.RGB24, false);
        // Pixels are read from whichever render texture is active, so RenderTexture.active must be
        // set to rt before this call.
        screenShot.ReadPixels(new Rect(readPosX, 0, resWidth, resHeight), 0, 0); 

        //// replace the original active Render Texture 
        _camera.targetTexture = null; 
        RenderTexture.active = null;  
        // The texture is destroyed only after the target and active slots are cleared, so neither
        // the camera nor the active slot is left pointing at a released texture.
        Destroy(rt); 
     
        //// encode the image into a PNG 
        byte[] bytes = screenShot.EncodeToPNG(); 
     
        //// save to file 
		string filename = ScreenShotName(resWidth, resHeight);
        System.IO.File.WriteAllBytes(filename, bytes);
	
		// show the result message
		if (MapInfoTool.instance)
		{
			MapInfoTool.instance.SetDescLabel("[00FFFF]Screen capture is completed.", MapInfoTool.instance.GetFileInfo());
		}
        isCapturing = false;
    } 
	
}
