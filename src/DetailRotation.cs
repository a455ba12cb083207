using UnityEngine;


public class DetailRotation : MonoBehaviour 
{	
	void Update()
	{
		Vector3 pos =transform.rotation.eulerAngles;
		// Spins about Y at 75 degrees per second, independent of frame rate.
		pos.y+=75*Time.deltaTime;
		transform.rotation=Quaternion.Euler(pos);
	}
}
