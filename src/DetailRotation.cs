/*
 * Spins its object around the vertical axis at 75 degrees per second.
 */
using UnityEngine;


public class DetailRotation : MonoBehaviour 
{	
	void Update()
	{
		Vector3 angles =transform.rotation.eulerAngles;
		angles.y+=75*Time.deltaTime;
		transform.rotation=Quaternion.Euler(angles);
	}
}
