/*
 * Sets up a level's hex map at runtime and answers map queries. Prepare loads marker and effect
 * prefabs, links every Waypoint back to this map, hands the waypoint list to a new PathFinder,
 * starts music and picks the mission whose BuildID matches the loaded level. Ownership and
 * visibility work together: DetermineWaypointOwners assigns tiles around units, FirstHide fogs
 * every tile at mission start, and CalculateViewRange shows a player's tiles, hides the rest under
 * fog of war, then lets that player's units apply their view. gameManager must be set before these
 * calls.
 */
using System;
using UnityEngine;
using System.Collections.Generic;


public class Map : MonoBehaviour 
{
	[HideInInspector]
	public WaypointMap waypointMap;

	[HideInInspector]
	public GameManager gameManager;
		
	public PathFinder pathFinder;
		
	public GameObject HexMarker;
	
	public GameObject Selection;
	
	public GameObject Targeting;
	
	public GameObject Explosion;
	
	public GameObject FogOfWar;
	
	public GameObject GunEffect;	
	
	[HideInInspector]
	public MissionXML mission;

	List<Material> PlayerColors;
	
	List<Waypoint> alreadySearchedWaypoints;


	public MapCreator creator;
	
	public void Prepare()
	{
		waypointMap = GetComponent<WaypointMap>();
		
		
		HexMarker =(GameObject)Resources.Load("Marker/HexMarker");
		
		Selection =(GameObject)Resources.Load("Marker/Selection");
		Targeting =(GameObject)Resources.Load("Marker/Targeting");
		FogOfWar = (GameObject)Resources.Load("Marker/FogOfWar");
		GunEffect = (GameObject)Resources.Load("SmokyMuzzleFire");
		
		
		Explosion = (GameObject)Resources.Load("Particles/ExplosionTank");
		

		// Waypoints are refreshed and linked before the PathFinder receives the same list.
		PrepareWaypoints();
		
		
		pathFinder = new PathFinder();
		pathFinder.allWayPoints=waypointMap.Waypoints;
		
		creator = GetComponent<MapCreator>();
		
		List<MissionXML> missions =Storage.Load(new MissionXML());
		
		// Pan level 0 plays the music as 2D sound, independent of where the listener is.
		gameObject.AddComponent<AudioSource>();
		gameObject.audio.rolloffMode = AudioRolloffMode.Custom;
		audio.panLevel=0;
		GameMusic music=gameObject.AddComponent<GameMusic>();
		music.StartTrack();
		
		// The first mission whose BuildID equals the loaded scene index is taken, gets its default
		// condition, and ends Prepare; when none matches, Prepare throws after the music has
		// already started.
		foreach (MissionXML m in missions)
		{
			if (m.BuildID==Application.loadedLevel)
			{
				mission=m;
				mission.AddDefaultCondition();
				return;
			}
		}
		throw new System.Exception("Not defined MISSION");
		
	}
	
	/// <summary>
	/// Semantic coloring, HUMAN - blue, Site - red
	/// </summary>
	/// <param name="playerID"></param>
	/// <returns></returns>
	public Color ColorByPlayer(int playerID)
	{
		// Ids 1 to 3 have fixed colors; any other id, including 0, gets the last color.
		if (playerID==1 ) return Color.blue;
		if (playerID==2 ) return Color.red;
		if (playerID==3 ) return new Color(0,1f,3/255f,1);
		return new Color(255,248f,0,1);
	}
	
	
	void PrepareWaypoints()
	{
		waypointMap.RefreshMap();
		
		foreach (Waypoint w in waypointMap.Waypoints)
		{
			w.map=this;
			// Each waypoint starts with an empty PlayerSeeMe list.
			w.PlayerSeeMe=new List<int>() {};
			
		}
		
	}
	
	
	/// <summary>
	/// This function return Waypoint that is closest to the given position
	/// </summary>
	/// <param name="position"></param>
	/// <returns></returns>
	public Waypoint FindClosestWaypoint(Vector3 position)
	{
		float bestDistance=float.MaxValue;
		// Linear scan; if every waypoint holds a unit, this first waypoint is returned even though
		// it is occupied. Waypoints must not be empty.
		Waypoint bestWaypoint =waypointMap.Waypoints[0];
		
		foreach (Waypoint w in waypointMap.Waypoints)
		{
			if (w.Unit!=null) continue; // unit is standing on this Waypoint so we can not match him
			
			float dist =Vector3.Distance(w.Position,position);
			if (dist<bestDistance)
			{
				bestDistance=dist;
				bestWaypoint=w;
				
			}			
		}		
		return bestWaypoint;
		
	}
	/// <summary>
	/// Determines the visibility of terrain on terrain, units and on buildings
	/// </summary>
	/// <param name="playerID"></param>
	public void CalculateViewRange(int playerID)
	{		
		bool isFirstTeam=gameManager.IsFirstTeam(playerID);
		foreach (Waypoint w in waypointMap.Waypoints) {			
			
			if (w.OwnerID==playerID) 
				w.Show(isFirstTeam,playerID); 
			else 
			{
				// Tiles the player does not own are hidden only when the campaign has fog of war
				// on; otherwise they are left as they are.
				if (gameManager.PlayerStats.Campaign.Settings.IsFogOfWar)
					w.Hide(isFirstTeam, playerID);
			}
		}
		// Runs after the show and hide pass, so what the units' view ranges set is not overwritten
		// by that pass.
		DisplayWaypoints(playerID);
	}
	
	private void DisplayWaypoints(int playerID)
	{
		foreach (Waypoint w in waypointMap.Waypoints)
		{
			if (w.Unit!=null && w.Unit.player.PlayerID==playerID) w.Unit.ViewRange();
		}
	}

	/// <summary>
	/// First Hide applies in very beginning of the mission and covers every waypoint with fog of war
	/// </summary>
	public void FirstHide()
	{
		// Ownership is settled before any tile gets its default hide.
		DetermineWaypointOwners();
		
		foreach (Waypoint w in waypointMap.Waypoints)
		{
			w.DefaultHide();
		}
	}
	
	public void DeselectMovement(List<Waypoint> waypoints) // deactivate moving field
	{
		foreach (Waypoint w in waypoints)
		{
		 	w.HideMoveSelector();	
		}
	}

	public Color ByPlayer (int PlayerID)
	{
		// Player 1 gets PlayerOneColor; every other id gets PlayerTwoColor.
		if (PlayerID==1)
			return gameManager.PlayerStats.Campaign.Settings.PlayerOneColor;
		return gameManager.PlayerStats.Campaign.Settings.PlayerTwoColor;
	}

	
	public void DetermineWaypointOwners()
	{
	
		// First pass, in Players order: each unit claims its own tile and its air neighbours only
		// while they are unowned (0), so the earlier player wins a tile touched by two players'
		// units.
		foreach (BasePlayer player in gameManager.Players)
		{
			foreach (BaseUnit unit in player.UnitManager.Units)
			{
				if (unit.Waypoint.OwnerID==0)
				{
					unit.Waypoint.OwnerID=player.PlayerID;
				}
				
			
				foreach (WaypointConnection connection in unit.Waypoint.AirNeighbours)
				{
					if (connection.Target.OwnerID==0)
						connection.Target.OwnerID=player.PlayerID;
				}
				
			}
		}
		
		
		// Second pass overwrites ownership without checking, so the tiles of Players[0]'s units
		// and their air neighbours go to that player even if already owned; Players must not be
		// empty.
		BasePlayer firstPlayer =gameManager.Players[0];
		foreach (BaseUnit unit in firstPlayer.UnitManager.Units)
		{
			unit.Waypoint.OwnerID=firstPlayer.PlayerID;
			foreach (WaypointConnection connection in unit.Waypoint.AirNeighbours)
			{
				connection.Target.OwnerID=firstPlayer.PlayerID;
			}
		}
	}
	
	
	
	
	
	
}
