using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The pool of NPC tanks under /Tanks, one list per tank type.
/// </summary>
public class TanksBufferController : MonoBehaviour
{
	private static TanksBufferController instance;
	public int numberOfTankTypes;
	private int intTemp;
	public Transform tanksParent;
	public List<List<TankUnit>> tanksBuffer = new List<List<TankUnit>> ();

	public static TanksBufferController Instance {
		get {
			return instance;
		}
	}

	void Awake ()
	{
		if (instance == null) {
			instance = this;
		}
		tanksParent = GameObject.Find ("/Tanks").transform;
	}

	public void setupTanksBuffer ()
	{
		numberOfTankTypes = tanksParent.childCount;
		intTemp = 0;
		foreach (Transform tankTypeParent in tanksParent) {
			tanksBuffer.Add (new List<TankUnit> ());
			foreach (Transform tankTypeUnit in tankTypeParent) {
				tanksBuffer [intTemp].Add (tankTypeUnit.gameObject.GetComponent<TankUnit> ());
			}
			intTemp++;
		}
	}

	/// <summary>
	/// An inactive tank of Gameplay.FORCE_TANK_TYPE, or of a random type when no type is forced;
	/// null when every tank of that type is in play.
	/// </summary>
	public TankUnit getAvailableTank ()
	{
		int tankType = Gameplay.FORCE_TANK_TYPE;
		if (tankType == Gameplay.DONT_FORCE_TANK_TYPE) {
			tankType = Random.Range (0, numberOfTankTypes);
		}
		foreach (TankUnit tank in tanksBuffer [tankType]) {
			if (!tank.gameObject.activeSelf) {
				return tank;
			}
		}
		return null;
	}
}
