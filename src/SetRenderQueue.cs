/*
 * Sets the render queue of every child renderer's material once, in Start; renderers added later
 * keep their own queue.
 */
using UnityEngine;

public class SetRenderQueue : MonoBehaviour {

    public int _nRenderQueue   = 3000;

	// Use this for initialization
	void Start () 
    {
	    Renderer[] arrayItemRenderer = gameObject.GetComponentsInChildren<Renderer>();

        foreach(Renderer r in arrayItemRenderer)
        {
            r.material.renderQueue = _nRenderQueue;
        }
	}
}
