/*
 * Builds and edits the hex tile grid behind a WaypointMap. GenerateMap removes the old child
 * tiles, instantiates SizeX by SizeZ tile prefabs row by row with alternate rows shifted half a
 * tile, gives each a Waypoint, then has the map link neighbours and encloses the grid with four
 * border bars. DetectSea casts rays down around each tile to classify it as sea, shore, normal or
 * none, while the Set and Place methods change single tiles. Most edits end with map.RefreshMap so
 * the map picks up the new tile types.
 */
using UnityEngine;
using System.Collections.Generic;


public class MapCreator : MonoBehaviour
{
	public int SizeZ=20;
	
	public int SizeX=30;
	
	public bool IsMapCreated=false;
	
	
	/// <summary>
	/// Center-to-center spacing of tiles within a row; halfDistanceX is derived from it in
	/// GenerateMap.
	/// </summary>
	private float distanceX = 5.254148f;
	
	private float halfDistanceX;
	
	
	private GameObject NormalTile;
	
	private GameObject UnitPlacerGO;
	
	/// <summary>
	/// Every tile is instantiated rotated -90 degrees about X and 30 about Y.
	/// </summary>
	private Quaternion rot = Quaternion.Euler(new Vector3(-90,30,0));
	
	public List<ShoreChange> Changes;
	
	private void LoadTiles()
	{
		NormalTile = (GameObject)Resources.Load("Terrain/Normal");
		UnitPlacerGO = (GameObject)Resources.Load("Terrain/UnitPlacer");
	}
	
	public WaypointMap map;
	
	
	public GameObject[] GameObjects
	{
		get
		{
			// Searches the whole scene on each read and returns every active GameObject, not only
			// this object's children.
			return FindObjectsOfType(typeof(GameObject)) as GameObject[];
		}
	}
	
	public void ClearMap ()
	{
		
		// The total object count bounds the passes; each pass searches the scene again, destroys
		// the first direct child it finds and breaks, so no array entry is used after a destroy.
		int passCount = GameObjects.Length;
		
		for (int pass=0; pass<passCount; pass++)
		{
			
			foreach (GameObject go in GameObjects)
			{
				if (go.transform.parent==transform) 
				{
					DestroyImmediate(go);					
					break;
				}
			}			
		}		
	}
	
	private Vector3 LeftMinCorner;
	
	private Vector3 RightTopCorner;
	
	private Vector3 cornerDifference;
	
	public void GenerateMap()
	{
		if (map==null) 
		{
			map = GetComponent<WaypointMap>();
		}		
			
		// The old waypoint list is discarded before ClearMap destroys the old tile objects.
		map.Waypoints = new List<Waypoint>();
		
		
		ClearMap();
		
		halfDistanceX=distanceX/2;
		
		
		// Offset from a tile center to the grid's outer corner: about 2.627 in X and 2.275 in Z
		// with the default spacing.
		cornerDifference = new Vector3(halfDistanceX,0,halfDistanceX*Mathf.Sqrt(3)/2);
		
		
		
		LoadTiles();
		
		bool IsOdd =false;
		float PosZ =0;
		float PosX =0;
		for (int Z=1; Z<=SizeZ; Z++)
		{
			// Alternate rows start half a tile to the right, staggering the hexes; row 2 starts at
			// x 2.627 with the default spacing.
			if (IsOdd) PosX = halfDistanceX; else PosX =0;
			
			for (int X=1; X<=SizeX; X++)
			{			
				Vector3 pos =new Vector3(PosX,0,PosZ);
				GameObject go = (GameObject)Instantiate(NormalTile,pos,rot);
				go.transform.localScale = new Vector3(1.7f,1.7f,1.7f);
				
				PosX+=distanceX; 
				go.transform.parent=this.transform;
				
				// Names and X, Z indices are 1-based.
				go.name = "Waypoint-X"+X+"-Z"+Z;					
				Waypoint waypoint = go.AddComponent<Waypoint>();
				
				waypoint.TileType=TileTypeEnum.Normal;
				waypoint.IsOdd=IsOdd;
				waypoint.X=X;
				waypoint.Position=pos;
				waypoint.Z=Z;
				
				map.Waypoints.Add(waypoint);
				
				// The corners are recorded at the first and last tiles and read by CreateBorders,
				// which therefore runs after this loop.
				if (X==1 && Z==1 ) LeftMinCorner=pos-cornerDifference;
				if (X==SizeX && Z==SizeZ) RightTopCorner=pos+cornerDifference;
				
				
			}
			// 4.55 is twice cornerDifference.z (2 × 2.275), the row pitch of the staggered hex
			// grid.
			PosZ+=4.55f;
			IsOdd=!IsOdd;
			
		}
		
		// Neighbours are linked only once every waypoint is in the list.
		map.PrepareNeighbours();	
		
		CreateBorders();
	}
	
	
	private void CreateBorders()
	{
		GameObject borders = new GameObject();
		borders.name="Borders";
		
		
		// Every border position starts as a copy of LeftMinCorner, so raising it here puts all
		// four bars at height 25.
		LeftMinCorner.y=25;
		
		GameObject borderPrefab =(GameObject)Resources.Load("Misc/Border");
		
		
		float lengthZ =RightTopCorner.z-LeftMinCorner.z;
		float lengthX = RightTopCorner.x-LeftMinCorner.x;
		
		
		GameObject border= (GameObject)Instantiate(borderPrefab);
		
		Vector3 borderPos=LeftMinCorner;
		borderPos.x-=0.5f;
		
		borderPos.z = LeftMinCorner.z +(RightTopCorner.z-LeftMinCorner.z)/2;
		
		border.transform.position = borderPos;
		
		// The left and right bars are centered between the corners in Z and stretched along Z by
		// the grid depth plus 2.
		border.transform.localScale =new Vector3(0.5f,0.5f,lengthZ+2);
		
		border.transform.position=borderPos;
		
		border.transform.parent=borders.transform;
		
		
		border= (GameObject)Instantiate(borderPrefab);		
		borderPos=LeftMinCorner;
		// The right bar's X is LeftMinCorner.x plus RightTopCorner.x plus half a tile plus 0.5.
		borderPos.x+=0.5f+RightTopCorner.x+halfDistanceX;
		borderPos.z = LeftMinCorner.z +(RightTopCorner.z-LeftMinCorner.z)/2;
		border.transform.position = borderPos;		
		border.transform.localScale =new Vector3(0.5f,0.5f,lengthZ+2);		
		border.transform.position=borderPos;	
		border.transform.parent=borders.transform;
		
		border= (GameObject)Instantiate(borderPrefab);
		borderPos=LeftMinCorner;
		borderPos.x+=(LeftMinCorner.x+(RightTopCorner.x-LeftMinCorner.x)/2)+2.5f;
		// The bottom bar sits 0.75 below the lower corner in Z and the top bar 0.75 above the
		// upper one; both stretch along X by the grid width plus 1.
		borderPos.z-=0.75f;
		border.transform.position = borderPos;		
		border.transform.localScale =new Vector3(lengthX+1,0.5f,0.5f);		
		border.transform.position=borderPos;	
		border.transform.parent=borders.transform;
		
		border= (GameObject)Instantiate(borderPrefab);
		borderPos=LeftMinCorner;
		borderPos.x+=(LeftMinCorner.x+(RightTopCorner.x-LeftMinCorner.x)/2)+2.5f;
		borderPos.z=RightTopCorner.z+0.75f;
		border.transform.position = borderPos;		
		border.transform.localScale =new Vector3(lengthX+1,0.5f,0.5f);		
		border.transform.position=borderPos;	
		border.transform.parent=borders.transform;
		
		
		
		
		
	}
	
	public void DetectSea()
	{
		// Dividing by 1.0001 keeps the sample points just inside the tile: two at
		// ±tileCornerLenght on Z and four at ±half on X with ±halfCorner on Z, all 100 units above
		// the tile center.
		float tileSideLenght = distanceX/1.0001f;
		
		float half = tileSideLenght/2;
		
		float tileCornerLenght = tileSideLenght/Mathf.Sqrt(3);
		
		float halfCorner =tileCornerLenght/2;
		
		Vector3[] positions = new Vector3[] 
		{
			new Vector3(0,100,-tileCornerLenght), 
			new Vector3(0,100,tileCornerLenght), 
			new Vector3(-half,100,halfCorner), 
			new Vector3(half,100,halfCorner), 
			new Vector3(-half,100,-halfCorner), 
			new Vector3(half,100,-halfCorner),
		};
		
		
		Ray r = new Ray();
		// The Ray setter normalizes the direction, so every ray points straight down.
		r.direction = new Vector3(0,-100,0);
		
		
		foreach (Waypoint w in map.Waypoints)
		{
			// Layer 2 is Unity's Ignore Raycast layer, so the rays pass this tile's own collider
			// and hit other objects; the tile goes back to layer 0 below.
			w.gameObject.layer=2; // ignore raycast
	
			w.IsPlayerBase=false;
			w.IsEnemyBase=false;
			
			int ground=0;
			int unit=0;
			foreach (Vector3 pos in positions)
			{
				r.origin= w.Position+pos;
				RaycastHit hit;
				
				
				
				if (Physics.Raycast(r,out hit))
				{
					if (hit.transform.tag=="ground") ground++;
					if (hit.transform.tag=="unit") unit++;
				}				
			}
			
			// Of the six rays, more than 4 ground hits makes Sea, none makes Normal and 1 to 4
			// makes Shore, so 3 ground hits gives Shore; any unit hit then overrides this with
			// NONE.
			if (ground >4) w.TileType=TileTypeEnum.Sea;
			else
			if (ground <1) w.TileType=TileTypeEnum.Normal;
			else
			
			w.TileType=TileTypeEnum.Shore;
			
			if (unit >0) 
				w.TileType=TileTypeEnum.NONE;
			
			
			w.gameObject.layer=0; // default layer
		}
		// The map is refreshed once, after every tile has been classified.
		map.RefreshMap();
	}
	
	void OnDrawGizmosSelected()
	{
	}

	public void PlaceUnitPlacer(GameObject go, int playerID, int waitTurn)
	{
		// Null objects and objects without a Waypoint are ignored.
		if (go==null || go.GetComponent<Waypoint>()==null)
		{
			return;
		}		
		
		LoadTiles();
		
		GameObject placer =(GameObject)Instantiate(UnitPlacerGO,go.transform.position,Quaternion.identity);
		
		// A scene object named Units must exist to parent the placer.
		placer.transform.parent= GameObject.Find("Units").transform;
		
		
		UnitPlacer uplacer = placer.GetComponent<UnitPlacer>();
		
		uplacer.PlayerID=playerID;
		uplacer.WaitTurn=waitTurn;
		uplacer.waypoint=go.GetComponent<Waypoint>();
	}
	
	
	/// <summary>
	/// SetWater, SetShore and SetNormal change only the Waypoint's tile type and refresh the map;
	/// the tile's prefab stays the same.
	/// </summary>
	public void SetWater(GameObject go)
	{
		
		Waypoint waypoint = go.GetComponent<Waypoint>();
		if (waypoint==null)
		{
			return;
		}
		
		waypoint.TileType=TileTypeEnum.Sea;
		
		
		map.RefreshMap();
		
		
	}
	
	public void SetShore(GameObject go)
	{
		
		Waypoint waypoint = go.GetComponent<Waypoint>();
		if (waypoint==null)
		{
			return;
		}
		
		waypoint.TileType=TileTypeEnum.Shore;
		
		
		map.RefreshMap();
		
		
	}
	
	public void SetNormal(GameObject go)
	{
		Waypoint waypoint = go.GetComponent<Waypoint>();
		if (waypoint==null)
		{
			return;
		}
		
		waypoint.TileType=TileTypeEnum.Normal;

		
		map.RefreshMap();
	}
	
	public void PlaceNormalTile(GameObject go)
	{
		LoadTiles();
		ReplaceTile(go,NormalTile,TileTypeEnum.Normal);
	}
	
	private GameObject ReplaceTile(GameObject go, GameObject source,TileTypeEnum tileType)
	{
		if (go==null || go.GetComponent<Waypoint>()==null)
		{
			return null;
		}		
		
		LoadTiles();
		
		// The replacement keeps the old tile's position, uses the shared rotation and scale, and
		// copies X, Z, land neighbours, the odd-row flag and Position into its new Waypoint.
		GameObject newTile =(GameObject)Instantiate(source,go.transform.position,rot);
		newTile.transform.localScale = new Vector3(1.7f,1.7f,1.7f);
		
		newTile.transform.parent=this.transform;
		
		Waypoint oldWaypoint = go.GetComponent<Waypoint>();
		
		Waypoint waypoint = newTile.AddComponent<Waypoint>();
		waypoint.X=oldWaypoint.X;
		waypoint.Z=oldWaypoint.Z;
		waypoint.LandNeighbours= oldWaypoint.LandNeighbours;
		waypoint.IsOdd=oldWaypoint.IsOdd;
		waypoint.TileType=tileType;
		waypoint.Position=oldWaypoint.Position;
		// The new waypoint is appended, so list order stops following row order after a
		// replacement.
		map.Waypoints.Add(waypoint);
		map.Waypoints.Remove(oldWaypoint);
		// The old object is destroyed at once, before the method returns the new tile.
		DestroyImmediate(go);		
		return newTile;
	}
	
}
