/*
 * Turns on instancing for the material, then at wake spawns 1000 prefabs at random points with x
 * and z from -4 to 4 and y from 0 to 8. Each gets a random _Color through its own
 * MaterialPropertyBlock, which leaves the shared material unchanged.
 */
using UnityEngine;

public class SimpleGPUInstancingExample : MonoBehaviour
{
	public Transform Prefab;
	public Material InstancedMaterial;
	
	void Awake ()
	{
		InstancedMaterial.enableInstancing = true;
		
		float extents = 4f;
		
		for (int i = 0 ; i < 1000 ; i++) {
			Transform instance = Instantiate (Prefab, new Vector3 (Random.Range (-extents, extents), extents + Random.Range (-extents, extents), Random.Range (-extents, extents)), Quaternion.identity);
			MaterialPropertyBlock props = new MaterialPropertyBlock ();
			
			Color color = new Color (Random.Range (0f, 1f), Random.Range (0f, 1f), Random.Range (0f, 1f));
			
			props.SetColor ("_Color", color);
			
			instance.GetComponent<MeshRenderer> ().SetPropertyBlock (props);
		}
	}
}
