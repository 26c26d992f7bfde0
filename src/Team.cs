/*
 * Holds a team's units, waypoints, paths and experience. Unit's Team setter fills the units list
 * through addUnit, and both experience callbacks do nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class Team : HolderOfEntityExperience
{ 
	public EntityExperience teamExperience;
	public bool isPlayerTeam;
	public int teamNumber;
	
	public List<Waypoint> waypoints = new List<Waypoint>();
	public List<Path> paths = new List<Path>();
	
	public List<Unit> units = new List<Unit>();
	
	public Team()
	{
		teamExperience = new EntityExperience(this);
		
	}
	
	public void addUnit(Unit unit)
	{
		units.Add(unit);
	}
	
	public void levelChanged()
	{

	}
	
	public void experienceChanged()
	{

	}

}
