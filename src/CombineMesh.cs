/*
 * When the object starts, the meshes of every MeshFilter in its hierarchy, its own included, are
 * merged into a single new mesh on its MeshFilter, with each mesh placed in world space. The
 * source objects are deactivated, and this object is switched back on at the end because the loop
 * may have deactivated it.
 */
using UnityEngine;

public class CombineMesh : MonoBehaviour {

	// Use this for initialization
	void Start () {
        MeshFilter[] meshFilters = GetComponentsInChildren<MeshFilter>();
        CombineInstance[] combine = new CombineInstance[meshFilters.Length];

        for (int i = 0; i < meshFilters.Length; i++)
        {
            MeshFilter m = meshFilters[i].GetComponent<MeshFilter>();
            combine[i].mesh = m.sharedMesh;
            combine[i].transform = meshFilters[i].transform.localToWorldMatrix;
            // The source objects are hidden so that only the merged mesh is drawn.
            meshFilters[i].gameObject.active = false;
        }

        MeshFilter filter = GetComponent<MeshFilter>();
        if (filter == null)
            filter = gameObject.AddComponent<MeshFilter>();
        filter.mesh = new Mesh();
        filter.mesh.CombineMeshes(combine);
        // This object's own MeshFilter is also returned by GetComponentsInChildren, so the loop
        // turned it off; it is reactivated here.
        transform.gameObject.active = true;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
