using UnityEngine;
using System.Collections.Generic;

public class PathsController : MonoBehaviour
{
	private static PathsController instance;
	private Transform pathsParent;

	public static PathsController Instance {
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
	/// Each child of "map locations/paths" holds the paths of the team at the same index in
	/// TeamsController.teams.
	/// </summary>
	public void setupPaths ()
	{
		pathsParent = Gameplay.Instance.CurrentMapParrent.transform.Find ("map locations/paths");
		int tempTeamIndex = 0;
		foreach (Transform teamPathsParent in pathsParent) {
			foreach (Transform path in teamPathsParent) {
				TeamsController.Instance.teams [tempTeamIndex].paths.Add (path.GetComponent<Path> ());
			}
			tempTeamIndex++;
		}
	}

	/// <summary>
	/// A random available path of the team; when none is available, any of its paths.
	/// </summary>
	public Path getAnOpenPath (Team team)
	{
		List<Path> openPaths = team.paths.FindAll (path => path.isAvailable ());
		if (openPaths.Count == 0) {
			openPaths = team.paths;
		}
		return openPaths [Random.Range (0, openPaths.Count)];
	}
}
