/*
 * Holds scroll state for a scrollable window and, when its owner calls Update each frame, turns a
 * single-finger vertical drag into changes of scrollPosition.y.
 */
using UnityEngine;

using System;



public class ScrollingWindow 
{
	public String WindowCode;
	
	public bool IsScroll=false;
	
	/// <summary>
	/// This is total size of scrollable window
	/// </summary>
	public float totalWindowSize;
	
	public Rect scrollRect;
	
	public Rect viewRect;
	
	public Vector2 scrollPosition;
	
	
	private Touch touch;
	
	private bool IsCorrectTouch;
		
	
	public void Update()
	{
		
		
		// With zero or several fingers nothing changes, and IsCorrectTouch keeps its last value.
		if (Input.touchCount==1) // We can scroll it with one finger
		{
			foreach (Touch t in Input.touches)
			{
				switch (t.phase)
				{
				case TouchPhase.Began:
					touch = t;
					IsCorrectTouch=true;
					break;
				case TouchPhase.Canceled: 
				case TouchPhase.Ended:
					// Ending or cancelling the touch stops scrolling until a new touch begins.
					IsCorrectTouch =false;
					break;
				
				case TouchPhase.Moved:					
					if (IsCorrectTouch)
					{						
						// Scrolling moves four times the finger's movement: a drag of +10 pixels
						// in y adds 40.
						scrollPosition.y += t.deltaPosition.y * 4;
					}
					break;
				}
			}
		}
	}
}
