/*
 * When fitSize is on, matches the sprite's pixel size to its material's main texture after the
 * base Start runs.
 */
using UnityEngine;

public class PlainImage : Sprite
{
    [SerializeField]
    private bool fitSize = true;

    public override void Start()
    {
        base.Start();

        if (fitSize) {
            var tex = GetComponent<Renderer>().sharedMaterial.mainTexture;
            SetPixelDimensions(tex.width, tex.height);
            SetLowerLeftPixel(0, tex.height);
        }
    }
}
