/*
 * Builds an ordered route from the child transforms of its game object, marking the first child as
 * spawn point and the last as end point. It hands out the next waypoint to whatever walks the
 * route. It also keeps a last-use time, so callers can hold a path back for a fixed number of
 * seconds after calling wasUsed.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class Path : MonoBehaviour {
    
    internal static readonly System.DateTime MagicValueForNullDateTimeInNonNullableColumns = System.DateTime.MinValue;
	
    private Team team;

    public int pathNumber;
	
    private List<Waypoint> waypoints = new List<Waypoint>();
    private Waypoint spawnPoint;
    private Waypoint endPoint;
	private Waypoint firstWaypointAfterSpawn;
	
    private DateTime lastUsed;
    private DateTime availableFrom;

    private bool returnNext;
	
    public Waypoint SpawnPoint
    {
        get
        {
            return spawnPoint;
        }
    }
    public Waypoint EndPoint
    {
        get
        {
            return endPoint;
        }
    }
	
	public Waypoint FirstWaypointAfterSpawn {
		get {
			return firstWaypointAfterSpawn;
		}
	}
	
	private void Awake () {
		
        int waypointCounter = 0;
        // Hierarchy order of the children is route order, and the child at index 1 becomes the
        // first target after spawning. With no children First() throws. With one child, spawn and
        // end are the same waypoint and firstWaypointAfterSpawn stays null.
        foreach (Transform child in transform)
        {
            Waypoint waypoint = child.gameObject.AddComponent<Waypoint>();
            waypoints.Add(waypoint);

			if(waypointCounter == 1)
			{
				firstWaypointAfterSpawn = waypoint;
			}
            waypointCounter++;
        }
		spawnPoint = waypoints.First();
		spawnPoint.isSpawnPoint = true;

		endPoint = waypoints.Last();
		endPoint.isEndPoint = true;
	}

    public Boolean isAvailable()
    {
        // lastUsed starts at its default, DateTime.MinValue, so a path never marked by wasUsed is
        // available at once.
        if (lastUsed == MagicValueForNullDateTimeInNonNullableColumns)
        {
            return true;
        }
        // A path can be reused PATH_IS_AVAILABLE_AFTER_X_SECONDS after its last use, measured on the
        // local clock.
        availableFrom = lastUsed.AddSeconds(Gameplay.PATH_IS_AVAILABLE_AFTER_X_SECONDS);
		
        if (availableFrom < DateTime.Now)
        {
            return true;
        } else {
            return false;
        }
    }

    public void wasUsed()
    {
        lastUsed = DateTime.Now;
    }

    public Waypoint getNextWaypoint(Waypoint currentWaypoint)
    {
        if (currentWaypoint == null)
        {
            return FirstWaypointAfterSpawn;
        }
        if (currentWaypoint.isEndPoint)
        {
            return null;
        }
        returnNext = false;
        // Linear scan that returns the waypoint after the given one, or null if the given one is
        // not on this path.
        foreach(Waypoint waypoint in waypoints)
        {
            if(returnNext)
            {
                return waypoint;
            }
            if(waypoint == currentWaypoint)
            {
                returnNext = true;
            }
        }
        return null;
    }

}
