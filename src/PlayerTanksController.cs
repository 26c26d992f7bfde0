/*
 * Groups the TankUnit objects under "/PlayerTanks" by type: each child of that object is one type
 * and its children are the units. setupPlayerTanks must run before any lookup, since Awake only
 * finds the parent.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerTanksController : MonoBehaviour
{
	private static PlayerTanksController instance;
	public int numberOfTankTypes;
	private int intTemp;
	public Transform tanksParent;
	public List<List<TankUnit>> tanksBuffer = new List<List<TankUnit>> ();

	public static PlayerTanksController Instance {
		get {
			return instance;
		}
	}

	void Awake ()
	{
		if (instance == null) {
			instance = this;
		}
		tanksParent = GameObject.Find ("/PlayerTanks").transform;
	}

	public void setupPlayerTanks ()
	{
		numberOfTankTypes = tanksParent.childCount;
		// One list per type is created first, so the index below always has a list to add to.
		for (int k = 0; k < numberOfTankTypes; k++) {
			tanksBuffer.Add (new List<TankUnit> ());
		}
		intTemp = 0;
		foreach (Transform tankTypeParent in tanksParent) {
			foreach (Transform tankTypeUnit in tankTypeParent) {
				TankUnit tankUnit = tankTypeUnit.gameObject.GetComponent<TankUnit> ();
				tanksBuffer [intTemp].Add (tankUnit);
			}
			intTemp++;
		}
	}

	public TankUnit getRandomAvailableTank ()
	{
		// Returns the first unit of the first type.
		return tanksBuffer [0] [0];
	}

	private int getRandomTankType ()
	{
		return Random.Range (0, Instance.numberOfTankTypes);
	}
}
