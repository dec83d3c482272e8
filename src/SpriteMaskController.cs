/*
 * On enable, writes the sprite's inner UV rectangle to the shared material's _CustomUVS, so every
 * renderer sharing that material gets it.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SpriteMaskController : MonoBehaviour {

	private SpriteRenderer m_spriteRenderer;
	
	private Vector4 m_uvs;
	
	void OnEnable()
	{
		m_spriteRenderer = GetComponent<SpriteRenderer>();
		m_uvs = UnityEngine.Sprites.DataUtility.GetInnerUV(m_spriteRenderer.sprite);
		m_spriteRenderer.sharedMaterial.SetVector("_CustomUVS", m_uvs);
	}

}
