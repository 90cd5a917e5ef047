/*
 * Applies a colour-matrix post effect chosen from the saved ColorBlind preference. Start sets the
 * material's _colorTransform once, and OnRenderImage then blits each camera frame through that
 * material. The Normal mode and any unrecognised value switch the component off, so no pass runs.
 */
using UnityEngine;

public class ColorBlindnessFilter : MonoBehaviour
{
	public Material material;
	
	void Start()
	{
        UpdateMaterial();
	}
	
	void OnRenderImage( RenderTexture source, RenderTexture destination )
	{
	    if (material != null)
	    {
	        Graphics.Blit( source, destination, material );
	    }
	}
	
	void UpdateMaterial()
	{
	    if (material == null)
	    {
	        return;
	    }
	    
	    // The preference is read only here, at Start, so a changed setting has no effect until the
	    // component starts again.
	    string colorBlindMode = PlayerPrefs.GetString("ColorBlind");
	    if (string.IsNullOrEmpty(colorBlindMode))
	    {
	        colorBlindMode = "Normal";
	    }

	    switch (colorBlindMode)
	    {
	        // Unknown strings share the Normal branch: they get the identity matrix, and the
	        // component then disables itself, which stops Unity from calling OnRenderImage.
	        default:
	        case "Normal":
	        {
	            var _col = Matrix4x4.identity;
                material.SetMatrix("_colorTransform", _col );
                
                this.enabled = false;
                break;
	        }
	        
	        case "Red":
	        {
                // Each non-normal case starts from identity and overwrites all four columns with
                // SetColumn, so the values are laid out column by column.
                var _c = Matrix4x4.identity;
                _c.SetColumn(0, new Vector4( 0.692f, 0.308f, 0.000f, 0.0f));
                _c.SetColumn(1, new Vector4( 0.445500f, 0.554500f, 0.000f, 0.0f));
                _c.SetColumn(2, new Vector4( 0.000f, 0.1835f, 0.8165f, 0.0f));
                _c.SetColumn(3, new Vector4( 0.0f, 0.0f, 0.0f, 1.0f));
                material.SetMatrix("_colorTransform", _c);
                break;
	        }

	        case "Blue":
	        {
                var _c = Matrix4x4.identity;
                _c.SetColumn(0, new Vector4( 0.950000f, 0.050f, 0.000f, 0.0f));
                _c.SetColumn(1, new Vector4( 0.000f, 0.433000f, 0.567000f, 0.0f));
                _c.SetColumn(2, new Vector4( 0.000f, 0.475f, 0.525f, 0.0f));
                _c.SetColumn(3, new Vector4( 0.0f, 0.0f, 0.0f, 1.0f));
                material.SetMatrix("_colorTransform", _c);
                break;
	        }
	        
	        case "Green":
	        {
                var _c = Matrix4x4.identity;
                _c.SetColumn(0, new Vector4( 0.83500f, 0.165f, 0.000f, 0.0f));
                _c.SetColumn(1, new Vector4( 0.169600f, 0.830400f, 0.000f, 0.0f));
                _c.SetColumn(2, new Vector4( 0.000f, 0.1104f, 0.8896f, 0.0f));
                _c.SetColumn(3, new Vector4( 0.0f, 0.0f, 0.0f, 1.0f));
                material.SetMatrix("_colorTransform", _c);
                break;
	        }
	    }
	}
}
