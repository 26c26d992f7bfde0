/*
 * Extends Unit into a tank that can respawn. Start registers the player with Gameplay, then polls
 * every 2 seconds to refill health once the tank has been out of combat long enough. On death the
 * tank is deactivated instead of destroyed. positionAndStart reuses it by claiming an open path
 * for its team, placing it near that path's spawn point and resetting health, cannon and AI state.
 */
using UnityEngine;
using System;

public class TankUnit : Unit {

	DateTime refillAfterThis;

	public Path path;
	/// <summary>
	/// The setter calls wasUsed on the newly assigned path, so only a non-null path can be
	/// assigned.
	/// </summary>
	public Path Path{
		set{
			path = value;
			this.Path.wasUsed();
		}
		get{
			return path;
		}
	}
	
	Vector3 positionTemp;
	Material newMaterial;
	Transform barrel;
	Transform trackLeft;
	Transform trackRight;
	
	public Transform Barrel{
		get{
			if (barrel==null) {
				barrel = Cannon.Find("Barrel");
			}
			return barrel;
		}
	}
	/// <summary>
	/// The track lookups search the body field directly, and that field is filled only after Body
	/// has been read once.
	/// </summary>
	public Transform TrackLeft{
		get{
			if (trackLeft==null) {
				trackLeft = body.Find("TrackLeft");
			}
			return trackLeft;
		}
	}
	public Transform TrackRight{
		get{
			if (trackRight==null) {
				trackRight = body.Find("TrackRight");
			}
			return trackRight;
		}
	}
	
	protected override void Start () {
		base.Start();
		if (isPlayer) {
			Gameplay.Instance.player = this;
		}
		InvokeRepeating ("fillLifeIfOutOfCombat", 2, 2);
	}
	
	/// <summary>
	/// Refills when the current time passes the later of last damage or last shot plus the delay.
	/// With a 5 s delay and a last shot at time t, health refills at the first poll after t+5 s.
	/// </summary>
	void fillLifeIfOutOfCombat () {
		if (isAlive && !healthIsFull()) {
			refillAfterThis = LastTimeItWasInCombat.Add(new System.TimeSpan(0,0,Gameplay.REFILL_LIFE_AFTER_X_SECONDS_OUT_OF_COMBAT)); 
			if (DateTime.Now>refillAfterThis) {
				fillHealth();
			}
		}
	}
	
	protected override void Explode () {
		base.Explode();
		gameObject.SetActive(false);
		returnToBuffer();
		if (isPlayer) {
			Gameplay.Instance.spawnPLayerLater(); 
		}
	}
	
	void respawnLater () {
		Invoke("spawnPlayer", Gameplay.BASE_RESPAWN_TIME);
	}
	
	void spawn  () {
		positionAndStart();
	}
	
	void returnToBuffer () {
	}
	 /// <summary>
	 /// Assigning Team adds the tank to that team's units list before a path is chosen for the
	 /// team.
	 /// </summary>
	 public virtual void positionAndStart (Team teamParam) {
		Team = teamParam;
		positionAndStart();
	}
	
	public virtual void positionAndStart () { 
		Path = PathsController.Instance.getAnOpenPath(Team);

		positionTemp = path.SpawnPoint.transform.position;
		// Both offsets are non-negative, so spawns land only toward +x and +z of the spawn point.
		positionTemp.x += UnityEngine.Random.Range (0, Gameplay.MAXMIMUM_SPAWN_DISTANCE_FROM_SPAWN_POINT);
		positionTemp.z += UnityEngine.Random.Range (0, Gameplay.MAXMIMUM_SPAWN_DISTANCE_FROM_SPAWN_POINT);
		transform.position = positionTemp;		
		isAlive = true;
		gameObject.SetActive(true);
		fillHealth();
		cannonAI.isReloading = false;
		cannonAI.isInSmallCooldown = false;
		// NPCs get firing re-enabled, their waypoint and sighting cleared and a fresh personality;
		// the player gets its name reapplied.
		if (!isPlayer) {
			enemyAI.canFire = true;
			(EnemyAI as TankEnemyAI).currentWaypoint = null;
			NpcPersonalitiesController.Instance.addPersonality(this);
			(EnemyAI as TankEnemyAI).enemyIsCloseAndVisible = false;
			
		} else {
			setName();
		}
	}
}
