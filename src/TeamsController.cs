/*
 * Keeps the game's teams in one shared instance. initializeTeams builds them from
 * Gameplay.numberOfTeams, and each team's colour depends only on whether it is the player's.
 */
using UnityEngine;
using System.Collections.Generic;

public class TeamsController : MonoBehaviour
{
	private static TeamsController instance;
	public List<Team> teams = new List<Team> ();
	public Team playerTeam;
	public Color playerTeamColor = new Color (80f/255, 200f/255, 255f/255, 1);
	public Color enemyTeamColor = new Color (255f/255, 80f/255, 80f/255, 1);

	public static TeamsController Instance {
		get {
			return instance;
		}
	}

	void Awake ()
	{
		// Only the first instance to wake becomes Instance.
		if (instance == null) {
			instance = this;
		}
	}

	/// <summary>
	/// Makes Gameplay.numberOfTeams teams numbered from 0; team 0 is the player's.
	/// </summary>
	public void initializeTeams ()
	{
		for (int i = 0; i < Gameplay.Instance.numberOfTeams; i++) {
			Team team = new Team ();
			team.teamNumber = i;
			teams.Add (team);
		}
		// Needs numberOfTeams of at least 1, else teams[0] throws. A second call appends more
		// teams, and team 0 stays the first one made.
		playerTeam = teams [0];
		playerTeam.isPlayerTeam = true;
	}

	public Color getColorByTeam (Team team)
	{
		if (team.isPlayerTeam) {
			return playerTeamColor;
		}
		return enemyTeamColor;
	}
}
