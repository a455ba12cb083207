/*
 * Keeps static width and height factors equal to the real screen size divided by 1024×768,
 * recomputed every frame, for all GUI helpers.
 */
using UnityEngine;

public class GUIScale : MonoBehaviour
{
	private float designWidth;
	
	private float designHeight;
	
	/// <summary>
	/// Both factors stay 1 until Start runs; a 1280×720 screen gives widthScale 1.25 and
	/// heightScale 0.9375.
	/// </summary>
	public static float widthScale=1;
	
	public static float heightScale=1;
	
	void Start()
	{
		designWidth=1024;
		designHeight=768;
		Recalculate();
	}
	
	private void Recalculate()
	{
		widthScale = (float)Screen.width/designWidth;		
		heightScale = (float)Screen.height/designHeight;		
	}
	
	
	void Update()
	{	
		Recalculate();
	}
}
