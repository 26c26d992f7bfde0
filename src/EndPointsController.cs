using UnityEngine;
using System.Collections.Generic;

public class EndPointsController : MonoBehaviour
{
	private static EndPointsController instance;
	public Transform endPointPrefab;
	public List<Unit> endPoints = new List<Unit> ();
	private bool matchEnded;

	public static EndPointsController Instance {
		get {
			return instance;
		}
	}

	void Awake ()
	{
		if (instance == null) {
			instance = this;
		}
	}

	/// <summary>
	/// One end point on each child of "map locations/endPointsLocations", for the team at the same
	/// index in TeamsController.teams.
	/// </summary>
	public void setupEndPoints ()
	{
		Transform endPointsLocationsParent = Gameplay.Instance.CurrentMapParrent.transform.Find ("map locations/endPointsLocations");
		int tempTeamIndex = 0;
		foreach (Transform endPointLocation in endPointsLocationsParent) {
			Transform tempEndPoint = (Transform)Instantiate (endPointPrefab, endPointLocation.position, Quaternion.identity);
			Unit endPoint = tempEndPoint.gameObject.GetComponent<Unit> ();
			endPoint.Team = TeamsController.Instance.teams [tempTeamIndex];
			endPoint.setName ();
			endPoints.Add (endPoint);
			tempTeamIndex++;
		}
		InvokeRepeating ("checkEndPoints", 1f, 1f);
	}

	/// <summary>
	/// The first end point to die ends the match: the player's team's is a loss, another's a win.
	/// </summary>
	private void checkEndPoints ()
	{
		for (int i = 0; i < endPoints.Count && !matchEnded; i++) {
			if (!endPoints [i].isAlive) {
				matchEnded = true;
				if (TeamsController.Instance.teams [i].isPlayerTeam) {
					Gameplay.Instance.onLoss ();
				} else {
					Gameplay.Instance.onWin ();
				}
			}
		}
	}
}
