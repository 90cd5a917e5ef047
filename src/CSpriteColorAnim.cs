using UnityEngine;

public class CSpriteColorAnim : MonoBehaviour {
    SpriteRoot m_Sprite;
    Color m_PrevColor;

	// Use this for initialization
	void Start () {
        m_Sprite = GetComponent<SpriteRoot>();
	}

    private void OnDestroy()
    {
        m_Sprite = null;
    }

    // Update is called once per frame
    void LateUpdate () {
        // The colour is copied to the mesh only when it differs from last frame's colour, so an
        // animated colour reaches the vertices.
        if (m_Sprite && m_PrevColor != m_Sprite.color)
        {
            m_Sprite.spriteMesh.UpdateColors(m_Sprite.color);
            m_PrevColor = m_Sprite.color;
        }
	}
}
