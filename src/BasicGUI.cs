/*
 * Draws Unity immediate-mode GUI elements (boxes, buttons, text fields, labels, textures and
 * groups) from coordinates in a 1024×768 design space, multiplying each by GUIScale's static width
 * and height factors before the GUI call. Prepare must run before any drawing: it loads the skin
 * and black texture, runs the subclass hook, sets font sizes from the real screen height and
 * attaches a LoadingScreen that draws back through this object. Most helpers draw with the loaded
 * Skin. LateUpdate advances a per-frame counter, and IsOpenKey reads it to decide whether a held
 * key counts.
 */
using System;
using UnityEngine;



public class BasicGUI : MonoBehaviour
{
	public static float topBarY=0;
	public GUISkin Skin;


	public LoadingScreen loadingScreen;


	/// <summary>
	/// ScreenHeight and ScreenWidth are set by Prepare to the 1024×768 design size, not the real
	/// screen; LoadingScreen reads them as design coordinates, which Label then scales.
	/// </summary>
	public int ScreenHeight;


	public int ScreenWidth;


	/// <summary>
	/// Counts frames, not seconds: LateUpdate adds 0.01 each frame, so starting from 0 it passes
	/// IsOpenKey's 0.45 threshold after 46 frames.
	/// </summary>
	public float timeDelay =0f;
	public Texture2D Black;
	
	protected static float tooltipTimer;
	
	
	/// <summary>
	/// Method with customised code
	/// </summary>
	protected virtual void PrepareGUI()
	{

	}
	
	/// <summary>
	/// Run before draw method
	/// </summary>
	public void Prepare()
	{
		// A skin assigned in the Inspector is kept, and the resource is loaded only when none was
		// set; every drawing helper below dereferences Skin.
		if (Skin==null)
		{
			Skin =(GUISkin)Resources.Load("GUI/WarfareGUI");
		}		
		
		// Same design resolution that GUIScale divides the real screen size by.
		ScreenWidth = 1024;
		ScreenHeight = 768;
		
	
		
		Black = (Texture2D)Resources.Load("GUI/Black");
		
		
		// The subclass hook runs after Skin and Black are loaded and before font sizing, so any
		// font size it sets on Skin.label or the custom styles is replaced by the next step.
		PrepareGUI ();

        int size;
		// One size is picked from the real screen height: below 500 gives 16, below 800 gives 21,
		// below 1000 gives 25, otherwise 30; a 720-pixel screen gets 21.
		if (Screen.height<500) size=16;
		else if (Screen.height<800) size=21;
		else if (Screen.height<1000) size=25;
		
		else  size=30;
		
		
		Skin.label.fontSize=size;

        // Every custom style gets the same size, including index 0 used by ButtonBox and index 3
        // used by LoadingScreen; other built-in styles such as button keep their size from the
        // skin.
        foreach (GUIStyle style in Skin.customStyles)
        {
            style.fontSize = size;
        }

		
		// Each call adds a new LoadingScreen component, and gui must be set because that component
		// draws through this object's Label, Skin and Black.
		loadingScreen = gameObject.AddComponent<LoadingScreen>();
		loadingScreen.gui=this;
	}


	/// <summary>
	/// How much rows will button, textfield or label have
	/// </summary>
	/// <param name="length"> length of the text</param>
	/// <param name="width"> width of the area</param>
	/// <param name="style"> style used in that text </param>

	public int RowCount(int length, int width,GUIStyle style)
	{		
		
		int fontSize = style.fontSize;
		// Characters per row are estimated as the scaled width divided by fontSize minus 4.
		// Example: width 300, scale 1, fontSize 21 gives 300/17 = 17 per row, so a 40-character
		// text returns 3.
		int maxPerRow=(int)(width*GUIScale.widthScale/(fontSize-4));
		
		if (length<=maxPerRow) return 1;		
		if (length >maxPerRow && length <=maxPerRow*2) return 2;		
		if (length >maxPerRow && length <=maxPerRow*3) return 3;		
		// Anything longer than three rows, including text longer than four rows, is reported as 4.
		if (length >maxPerRow && length <=maxPerRow*4) return 4;
		else return 4;		
	}
	
	

	
	
	/// <summary>
	/// Runs once per frame after Update, so the counter grows per frame whatever the frame time.
	/// </summary>
	void LateUpdate()
	{
		timeDelay+=0.01f;
		// Wraps to 1 rather than 0, which stays above 0.45, so held keys keep registering across
		// the wrap.
		if (timeDelay>1000) timeDelay=1;
	}
	
	
	
	/// <summary>
	/// Determines whether this instance is open key the specified keyCode.
	/// This fix incorect keyboard click, by counting time from previous key press.
	/// If time is lesser then 0.45, then we do not react on key press.
	/// </summary>
	/// <returns>
	/// <c>true</c> if this instance is open key the specified keyCode; otherwise, <c>false</c>.
	/// </returns>
	/// <param name='keyCode'>
	/// Key code.
	/// </param>
	protected bool IsOpenKey(KeyCode keyCode)
	{
		// GetKey is true on every frame the key is held; this method only reads timeDelay and does
		// not change it.
		if (timeDelay>0.45f && Input.GetKey(keyCode)) return true;
		return false;
	}

	#region Box Functions
	
	public void Box(Rect rect)
	{
		this.Box(rect.x,rect.y,rect.width,rect.height,string.Empty);
	}
	public void Box(float x, float y, float width, float height)
	{
		this.Box(x,y,width,height,string.Empty);
	}

	public void Box(float x, float y, float width, float height,string caption)
	{
		// Design coordinates are multiplied by the GUIScale factors; x 100 with widthScale 2 draws
		// at 200.
		Rect position = new Rect(x*GUIScale.widthScale, y*GUIScale.heightScale, width* GUIScale.widthScale, height *GUIScale.heightScale);		
		GUI.Box(position,string.Empty, this.Skin.box);

		if (!string.IsNullOrEmpty(caption))
		{
			// The caption's 30 and 16 offsets and its height of 42 are added in real pixels after
			// scaling, so they do not grow with the screen.
			position=new Rect(x*GUIScale.widthScale+30, y*GUIScale.heightScale+16, width*GUIScale.widthScale, 42);
			GUI.Label(position,caption,Skin.label);			
		}
		
	}

	public void Box(String id, int x, int y, int width, int height, Texture2D texture)
	{
		
		Rect position = new Rect(x*GUIScale.widthScale, y*GUIScale.heightScale, width* GUIScale.widthScale, height *GUIScale.heightScale);	
		GUI.Box(position, texture, this.Skin.box);
	}

	public void Box(float x, float y, float width, float height, GUIStyle style)
	{
		Rect position = new Rect(x*GUIScale.widthScale, y*GUIScale.heightScale, width* GUIScale.widthScale, height *GUIScale.heightScale);	
		GUI.Box(position, string.Empty, style);
	}
	
	#endregion
	
	#region Button Functions	
	
	public bool Button(String id, int x, int y, int width, int height, Texture2D texture)
	{
		
		Rect position = new Rect(x*GUIScale.widthScale, y*GUIScale.heightScale, width* GUIScale.widthScale, height *GUIScale.heightScale);
		// Unlike the other button overloads, this one draws with the current GUI.skin button style
		// instead of Skin.button.
		return GUI.Button(position, texture);
	}
	
	public bool Button(Rect rect, Texture2D caption,GUIStyle style)
	{		
		Rect position = new Rect(rect.x*GUIScale.widthScale, rect.y*GUIScale.heightScale, rect.width* GUIScale.widthScale, rect.height *GUIScale.heightScale);		
		// GUI.Button is true only during the OnGUI event in which the click happens, so callers
		// act on it immediately.
		if (GUI.Button(position, caption,style))
		{
     		return true;
		}
		return false;
	}
	
	public bool Button(Rect rect, string caption,GUIStyle style)
	{		
		Rect position = new Rect(rect.x*GUIScale.widthScale, rect.y*GUIScale.heightScale, rect.width* GUIScale.widthScale, rect.height *GUIScale.heightScale);		
		if (GUI.Button(position, caption,style))
		{
     		return true;
		}
		return false;
	}

	public bool Button(Rect rect, string caption)
	{		
		Rect position = new Rect(rect.x*GUIScale.widthScale, rect.y*GUIScale.heightScale, rect.width* GUIScale.widthScale, rect.height *GUIScale.heightScale);		
		if (GUI.Button(position, caption,Skin.button))
		{     		
     		return true;
		}
		return false;
	}
	
	public bool ButtonBox(Rect rect, string caption)
	{		
		Rect position = new Rect(rect.x*GUIScale.widthScale, rect.y*GUIScale.heightScale, rect.width* GUIScale.widthScale, rect.height *GUIScale.heightScale);		
		// Indexing customStyles[0] needs the skin to hold at least one custom style.
		if (GUI.Button(position, caption,Skin.customStyles[0]))
		{     		
     		return true;
		}
		return false;
	}
	
	public bool ButtonBox(Rect rect)
	{		
		Rect position = new Rect(rect.x*GUIScale.widthScale, rect.y*GUIScale.heightScale, rect.width* GUIScale.widthScale, rect.height *GUIScale.heightScale);		
		if (GUI.Button(position, string.Empty,Skin.customStyles[0]))
		{     		
     		return true;
		}
		return false;
	}
	
	public bool Button(Rect rect, string caption, String id)
	{		
		Rect position = new Rect(rect.x*GUIScale.widthScale, rect.y*GUIScale.heightScale, rect.width* GUIScale.widthScale, rect.height *GUIScale.heightScale);		
		if (GUI.Button(position, caption,Skin.button))
		{     		
     		return true;
		}
		return false;
	}

	
	
	public bool Button(Rect rect, Texture2D caption)
	{		
		Rect position = new Rect(rect.x*GUIScale.widthScale, rect.y*GUIScale.heightScale, rect.width* GUIScale.widthScale, rect.height *GUIScale.heightScale);		
		if (GUI.Button(position, caption,Skin.button))
		{     		
     		return true;
		}
		return false;
	}
	
	public bool Button(String idName, int x, int y, int width, int height)
	{
		Rect position = new Rect(x*GUIScale.widthScale, y*GUIScale.heightScale, width* GUIScale.widthScale, height *GUIScale.heightScale);
		// idName is also the visible caption.
		if (GUI.Button(position, idName,Skin.button))
		{
     		return true;
		}
		return false;
	}

	public bool Button(String id, int x, int y, int width, int height, string buttonText)
	{
		Rect position = new Rect(x*GUIScale.widthScale, y*GUIScale.heightScale, width* GUIScale.widthScale, height *GUIScale.heightScale);
		return GUI.Button(position, buttonText,Skin.button);	
	}

	
	
	#endregion
	
	#region Textfield Functions

	public string TextField(int x, int y, int width, int height, String textFieldValue)
	{
		
		
		Rect position = new Rect(x*GUIScale.widthScale, y*GUIScale.heightScale, width* GUIScale.widthScale, height *GUIScale.heightScale);
		// Uses the current GUI.skin text field style, not Skin.textField as the Rect overload
		// does; the caller must keep the returned string, or edits are lost on the next frame.
		return GUI.TextField(position, textFieldValue);			
	}

	public string TextField(Rect rect, String textFieldValue)
	{

		Rect position = new Rect(rect.x*GUIScale.widthScale, rect.y*GUIScale.heightScale, rect.width* GUIScale.widthScale, rect.height *GUIScale.heightScale);
		return GUI.TextField(position, textFieldValue, Skin.textField);			
	}
	#endregion
	
	#region Label Functions	
	
	public void Label(int x, int y, int width, int height, string labelText)
	{
		Rect position = new Rect(x*GUIScale.widthScale, y*GUIScale.heightScale, width* GUIScale.widthScale, height *GUIScale.heightScale);
		GUI.Label(position, labelText, this.Skin.label);
	}
	
	public void Label(float x, float y, float width, float height, string labelText)
	{
		Rect position = new Rect(x*GUIScale.widthScale, y*GUIScale.heightScale, width* GUIScale.widthScale, height *GUIScale.heightScale);
		GUI.Label(position, labelText, this.Skin.label);
	}
	
	public void Label(int x, int y, int width, int height, string labelText,Color color)
	{
		Rect position = new Rect(x*GUIScale.widthScale, y*GUIScale.heightScale, width* GUIScale.widthScale, height *GUIScale.heightScale);
		
		// The label style is shared through the skin, so the color is set only for this draw and
		// then restored, and later labels keep the skin color.
		Color old = this.Skin.label.normal.textColor;
		Skin.label.normal.textColor=color;
		GUI.Label(position, labelText, this.Skin.label);
		Skin.label.normal.textColor=old;
	}
	
	public void Label(float x, float y, float width, float height, string labelText, GUIStyle style)
	{
		Rect position = new Rect(x*GUIScale.widthScale, y*GUIScale.heightScale, width* GUIScale.widthScale, height *GUIScale.heightScale);
		GUI.Label(position, labelText, style);
	}
	
	public void Label(int x, int y, int width, int height, string labelText,GUIStyle style)
	{
		Rect position = new Rect(x*GUIScale.widthScale, y*GUIScale.heightScale, width* GUIScale.widthScale, height *GUIScale.heightScale);
		GUI.Label(position, labelText, style);
	}
	
	
	public void Label(Rect rect, string labelText)
	{
		Rect position = new Rect(rect.x*GUIScale.widthScale, rect.y*GUIScale.heightScale, rect.width* GUIScale.widthScale, rect.height *GUIScale.heightScale);
		GUI.Label(position, labelText, this.Skin.label);
	}
	
	public void Label(Rect rect, string labelText, GUIStyle style)
	{
		Rect position = new Rect(rect.x*GUIScale.widthScale, rect.y*GUIScale.heightScale, rect.width* GUIScale.widthScale, rect.height *GUIScale.heightScale);
		GUI.Label(position, labelText, style);
	}
	#endregion
	
	
	#region Texture Functions
	
	public void DrawTexture(float x, float y, Texture2D texture)
	{
		// Size comes from the texture's pixel dimensions taken as design units, so a 64×64 texture
		// draws at 128×128 when both scales are 2.
		Rect position = new Rect(x*GUIScale.widthScale,y*GUIScale.heightScale,texture.width*GUIScale.widthScale, texture.height*GUIScale.heightScale);
		GUI.DrawTexture(position, texture);
	}
	
	public void DrawTexture(float x, float y,float width,float height, Texture2D texture)
	{
		Rect position = new Rect(x*GUIScale.widthScale,y*GUIScale.heightScale,width*GUIScale.widthScale, height*GUIScale.heightScale);
		GUI.DrawTexture(position, texture);
	}
	
	public void DrawTexture(Rect rect , Texture2D texture)
	{
		rect = new Rect(rect.x*GUIScale.widthScale,rect.y*GUIScale.heightScale,rect.width*GUIScale.widthScale, rect.height*GUIScale.heightScale);
		GUI.DrawTexture(rect, texture);		
	}

	#endregion
	
	
	#region GROUP
	
	
	public void BeginGroup(int x, int y, int width, int height)
	{
		this.BeginGroup(x,y,width,height,string.Empty);		
	}
	

	public void BeginGroup(int x, int y, int width,int height, string caption)
	{
		// Opens a scaled group drawn with Skin.box; the caller must close it with GUI.EndGroup,
		// and controls inside are placed relative to the group's corner.
		Rect position = new Rect(x*GUIScale.widthScale, y*GUIScale.heightScale, width* GUIScale.widthScale, height *GUIScale.heightScale);	
		GUI.BeginGroup(position, caption, Skin.box);
	}	
	
	#endregion
	
	

}
