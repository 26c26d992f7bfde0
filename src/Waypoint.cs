/*
 * Flags a scene object as a spawn point, an end point, both or neither.
 */
using UnityEngine;

public class Waypoint : MonoBehaviour
{
	public bool isSpawnPoint;
	public bool isEndPoint;
}
