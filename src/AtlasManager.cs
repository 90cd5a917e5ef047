/*
 * Keeps a scene-wide list of sprite atlases, reachable through a static instance set in Awake, and
 * finds which atlas holds a named sprite.
 */
using UnityEngine;
using System.Collections.Generic;

public class AtlasManager : MonoBehaviour 
{
    [SerializeField]
    List<UIAtlas> _lstAtlas = new List<UIAtlas>();

	void Awake() 
    {
        instance = this;
	}

    void OnDestroy()
    {
        _lstAtlas.Clear();
        _lstAtlas = null;
        instance = null;
    }

	public static AtlasManager instance
    {
        get; private set;
    }

    /// <summary>
    /// Returns the first atlas in list order that has the sprite, so list order decides ties;
    /// returns null when none has it or after OnDestroy.
    /// </summary>
    public UIAtlas GetAtlas(string name)
    {
        if (_lstAtlas == null)
            return null;

        foreach(UIAtlas atlas in _lstAtlas)
        {
            if (atlas.GetSprite(name) != null)
                return atlas;
        }

        return null;
    }
}
