/*
 * Blits each rendered camera frame through the assigned material, in edit mode too, and turns
 * itself off at wake when none is set.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PostProcessExample : MonoBehaviour
{
	public Material PostProcessMat;
	
	void Awake ()
	{
		if (PostProcessMat == null) {
			enabled = false;
			return;
		}
		
		PostProcessMat.mainTexture = PostProcessMat.mainTexture;
	}
	
	void OnRenderImage (RenderTexture src, RenderTexture dest)
	{
		Graphics.Blit (src, dest, PostProcessMat);
	}
}
