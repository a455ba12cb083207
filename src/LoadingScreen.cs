/*
 * While IsLoading is set, covers the screen with the owner's black texture and shows a centered
 * loading label.
 */
using UnityEngine;

public class LoadingScreen : MonoBehaviour 
{
	public bool IsLoading=false;
	
	public BasicGUI gui;
	
	
	void OnGUI()
	{
		if (IsLoading)
		{
			
			// The backdrop uses real screen pixels, while the label goes through gui.Label and is
			// scaled from design coordinates.
			GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),gui.Black);
			gui.Label(0,gui.ScreenHeight/2-40,gui.ScreenWidth,80,"Loading ..........",gui.Skin.customStyles[3]);
		}
	}
}
