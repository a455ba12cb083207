/*
 * A component whose Start and Update are empty, so it does nothing while running.
 */
using UnityEngine;

public class TerrainHelper : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
