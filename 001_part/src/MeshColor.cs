/*
 * Every frame, builds a color array sized to the mesh's vertex count, fills every entry with
 * myColor, and assigns it as the mesh's vertex colors.
 */
using UnityEngine;

[System.Serializable]
public class MeshColor : MonoBehaviour {
	public Color myColor;

	
	public void Update(){
		Mesh mesh=((GetComponent(typeof(MeshFilter)) as MeshFilter)).mesh;
		Vector3[] vertices=mesh.vertices;
		Color[] colors=new Color[vertices.Length];
		for(var i=0;i<vertices.Length;i++){
			colors[i]=myColor;
		}
		mesh.colors=colors;
	}
}
