/*
 * Spawns a turret at each location under the current map's "map locations/turretsLocations" and
 * assigns it to a team. Each child of that object is one team's group, matched to TeamsController
 * teams by order, so the teams and Gameplay's current map must be set before setupTurrets runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class TurretsController : MonoBehaviour
{
	private static TurretsController instance;
	public Transform turretPrefab;
	public Dictionary<Team,List<TurretAI>> turrets = new Dictionary<Team,List<TurretAI>> ();
	private Transform turretsLocationsParent;
	private Transform turretsParrent;

	public static TurretsController Instance {
		get {
			return instance;
		}
	}

	void Awake ()
	{
		if (instance == null) {
			instance = this;
		}
		turretsParrent = GameObject.Find ("/TurretsParent").transform;
	}

	public void setupTurrets ()
	{
		turretsLocationsParent = Gameplay.Instance.CurrentMapParrent.transform.Find ("map locations/turretsLocations");
		foreach (Team tempTeam in TeamsController.Instance.teams) {
			// Replaces any earlier lists, so a repeated call starts each team's list empty.
			turrets [tempTeam] = new List<TurretAI> ();
		}
		int tempTeamIndex = 0;
		foreach (Transform turretLocationParent in turretsLocationsParent) {
			foreach (Transform turretLocation in turretLocationParent) {
				Team tempTeam = TeamsController.Instance.teams [tempTeamIndex];
				Transform tempTurret = (Transform)Instantiate (turretPrefab, turretLocation.transform.position, Quaternion.identity); 
				// Every turret is parented under "/TurretsParent", found in Awake.
				tempTurret.transform.parent = turretsParrent;
				TurretAI turretAI = tempTurret.gameObject.GetComponent<TurretAI> ();
				turretAI.Unit.Team = tempTeam;
				turrets [tempTeam].Add (turretAI);
			}
			tempTeamIndex++;
			// The loop stops once the index reaches Gameplay.numberOfTeams, and later groups get no
			// turrets.
			if (tempTeamIndex >= Gameplay.Instance.numberOfTeams) {
				break;
			}
		}
	}
}
