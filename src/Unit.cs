/*
 * Models a combat unit that takes damage, dies, earns experience and finds nearby enemies. Awake
 * wires the unit to its AI or player controller, its UI children and cannon, and a newly added
 * Skills component; Start creates its experience. AddDamage records the attacker in UnitDamagers
 * and lowers health; at zero, onDeath shares experience among damagers, calls the overridable
 * Explode and frees the NPC personality. Team membership is kept by the Team setter, which
 * maintains the units lists that the enemy searches walk. Shield timing chains through Invoke
 * calls.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

public class Unit : MonoBehaviour, HolderOfEntityExperience
{
	public bool isPlayer;
	public bool isTurret;
	public bool isEndPoint;
	
	public float fixedYPositionForRotation = 2f;
	
	public EntityExperience entityExperience;
	public NpcPersonality npcPersonality;
	
	public bool canActivateShield = true;
	bool shieldIsActive;
	
	protected DateTime lastTimeItTookDamage;
	protected DateTime lastTimeItFired;
	
	/// <summary>
	/// The later of last damage and last shot; TankUnit uses it to decide out-of-combat healing.
	/// </summary>
	protected DateTime LastTimeItWasInCombat {
		get { if (lastTimeItTookDamage>lastTimeItFired) {return lastTimeItTookDamage;} else {return lastTimeItFired;}}
	}
	
	UnitDamagers unitDamagers = new UnitDamagers();
	
	int baseCritChance = 10;
	
	/// <summary>
	/// Base 10 plus the crit-chance skill bonus, so a skill bonus of 5 gives 15.
	/// </summary>
	public int CritChance{
		get {return baseCritChance+Skills.getCritChanceSkill().getAditionalCritChanceFromSkill();}
	}
	public float CritMultiplier{
		get {return Skills.getCritPowerSkill().getCritPowerFromSkill();}
	}
	
	Skills skills;
	/// <summary>
	/// Setting also points the Skills back at this unit, so skill lookups can reach it.
	/// </summary>
	public Skills Skills{
		get{ return skills;}
		set{
			skills = value;
			skills.Unit = this;
		}
	}
	
	public bool selected;
	public bool Selected{
		get{
			return selected;
		}
		set{
			if (value) {
				selectedDisplay.SetActive(true);
			} else {
				selectedDisplay.SetActive(false);
			} 
			selected = value;
		}
	}

	public EnemyAI enemyAI;
	/// <summary>
	/// For non-player units, a missing reference is looked up on the GameObject on first read.
	/// </summary>
	public EnemyAI EnemyAI{
		get{
			if (enemyAI==null && !isPlayer) {
				enemyAI =  gameObject.GetComponent<EnemyAI>();
			}
			return enemyAI;
		}
		set{
			enemyAI = value;
		}
	}
	public Transform LifeBar;
	public GameObject selectedDisplay;

	UnityEngine.UI.Text nameBar;
	public UnityEngine.UI.Text NameBar{
		get {
			if (nameBar==null) {
				handleNameBarOnAwake();
			}
			return nameBar;
		}
		set {
			nameBar = value;
		}		
	}
	
	public bool isAlive = true;
	private int health = 100;
	
	float lifeNormalisedToZeroToOne;
	
	protected Transform body;
	Transform cannon;
	public Transform Body{
		get{
			if (body==null) {
				body = transform.Find("Body");
			}
			return body;
		}
	}
	/// <summary>
	/// Looks for a direct Cannon child first, then Body/Cannon. It stays null if neither exists,
	/// which Awake checks before reading the Cannon component.
	/// </summary>
	public Transform Cannon{
		get{
			if (cannon==null) {
				cannon = transform.Find("Cannon");
				if (cannon == null) {
					Transform temp = transform.Find("Body");
					if (temp!=null) {
						cannon = transform.Find("Body").Find("Cannon");
					}
				}
			}
			return cannon;
		}
	}
	
	protected Cannon cannonAI;
	public TankController tankController;
	public int Health
	{
		get{return health;}
		set {health=value;}
	}
	
	float closestDistance;
	float tempFloat;
	
	/// <summary>
	/// Shared counter: each Awake takes the current value as the unit's number and increments it,
	/// so units are numbered 0, 1, 2 in creation order for getInfo.
	/// </summary>
	static int staticUnitNumber;
	int unitNumber;

	
	public GameObject explosionPrefab;
	
	protected virtual void Awake ()
	{
		unitNumber = staticUnitNumber;
		staticUnitNumber++;
		
		EnemyAI = gameObject.GetComponent<EnemyAI>();
		// A non-end-point unit without EnemyAI is treated as the player and must carry a
		// TankController; otherwise the AI is linked back to this unit.
		if (!isEndPoint) {
			if (EnemyAI == null) {
				isPlayer=true;
				tankController = gameObject.GetComponent<TankController>();
				tankController.unit = this;
			} else {
				EnemyAI.Unit=this;
			}
		}
		
		// Requires the child chain Life bar UI/Life bar canvas/Image; refreshLifeBarDisplay scales
		// the transform found here.
		LifeBar = transform.Find("Life bar UI").Find("Life bar canvas").Find("Image");
		
		handleNameBarOnAwake();
		
		if (Cannon!=null) {
			cannonAI =Cannon.gameObject.GetComponent<Cannon>();
		}
		
		// Skills is added here, not in Start, because OnEnable runs right after Awake and fills
		// health through the health skill.
		Skills = gameObject.AddComponent<Skills>();

		shieldEffect = transform.Find("Shield effect");
		
		unitDamagers.unit = this;
		// Starts the combat clock at creation, so out-of-combat healing waits the full delay after
		// spawning.
		updateLastTimeItFired();
	}
	
  	void assignDefaultPrefabs () {
		if (explosionPrefab==null) {
			explosionPrefab = Gameplay.Instance.bigExplosionPrefab;
		}
	}
	
	/// <summary>
	/// Tries Unit Name, then NPC Unit Name; one of them must exist, since the result is used
	/// without a check.
	/// </summary>
	void handleNameBarOnAwake (){
		Transform tempTransform = transform.Find("Unit Name");
		if (tempTransform==null) {
			tempTransform = transform.Find("NPC Unit Name");
		}
		
		NameBar = tempTransform.Find("Name Canvas").Find("Text").GetComponent<UnityEngine.UI.Text>();
		
		selectedDisplay = tempTransform.Find("Name Canvas/selected_display").gameObject;
	}
	
	Team team;
	Transform shieldEffect;
	public Team Team{
		get{return team;}
		// Assigning null removes the unit from the old team's list. Assigning a team adds the unit
		// without leaving any previous one, so a move between teams goes through null first, as
		// Explode does.
		set {
			if (value==null) {
				team.units.Remove(this);
			} 
			team = value;
			if (team!=null) {
				team.addUnit(this);
				setNameTextColor();
			}
		}		
	}

	
	protected virtual void Start ()
	{	
		assignDefaultPrefabs();

		// The experience object is created here, so experience calls made before Start find none
		// set by this code.
		entityExperience = new EntityExperience(this);

		// Runs the level callback once, so a player's skill points and UI start in step with the
		// initial level.
		levelChanged();
	}
	
	public string getInfo(){
		string info = "Unit " + unitNumber+ " from team ";
		if (team!=null) {
			info += team.teamNumber+" ";
		} else {
			info += " no team ";
		}
		return info;
	}
	
	/// <summary>
	/// Two units that both have no team also count as the same team, since both references are
	/// null.
	/// </summary>
	public bool isInSameTeam(Unit otherUnit)
	{
		if (otherUnit.Team == Team) {
			return true;
		}
		else {
			return false;
		}
	}

	/// <summary>
	/// Returns the nearest unit of any other team, skipping exceptThisUnit, if its squared distance
	/// is under closenessMagnitude; otherwise null. Each team's first unit seeds the search,
	/// falling back to its last unit if the first is excluded. A team whose first and last are both
	/// excluded is skipped while no candidate exists. Because distances are squared, a unit 3 away
	/// gives 9: it is found with 10 but not with 9.
	/// </summary>
	public Unit getClosestEnemyWithExceptionAtLeastThisClose(Unit exceptThisUnit, float closenessMagnitude){
		Unit closestUnit = null;
		closestDistance = 0;

		foreach (Team teamIt in TeamsController.Instance.teams) {
			if (teamIt==Team) {
				continue;
			}
			if (teamIt.units.Count==0) {
				continue;
			}
			if (closestUnit==null) {
				closestUnit =teamIt.units.First();
				closestDistance = getDistanceMagnitude(transform,closestUnit.transform);
				if (closestUnit == exceptThisUnit) {
					closestUnit = teamIt.units.Last();	
					closestDistance = getDistanceMagnitude(transform,closestUnit.transform);								
				}		
				if (closestUnit == exceptThisUnit) {
					closestUnit=null;		
					continue;
				}
			} 
			foreach (Unit unitIt in teamIt.units) {
				if (unitIt==closestUnit) {
					continue;
				}
				if (unitIt == exceptThisUnit) {
					continue;
				}
				tempFloat = getDistanceMagnitude(transform,unitIt.transform);
				if ( closestDistance > tempFloat) {
					closestDistance = tempFloat;
					closestUnit = unitIt;
				} 
			}
		}
		if (closestDistance < closenessMagnitude) {
			return closestUnit;
		} else {
			return null;
		}
	}

	/// <summary>
	/// Returns the nearest unit of the first other team that has units; later teams are not
	/// compared. Null when no other team has units.
	/// </summary>
	public Unit getClosestEnemy(){
		foreach (Team teamIt in TeamsController.Instance.teams) {
			if (teamIt==team) {
				continue;
			}
			if (teamIt.units.Count==0) {
				continue;
			}
			Unit closestUnit = teamIt.units.First();
			float closestDistance = getDistanceMagnitude(transform,closestUnit.transform);
			foreach (Unit unitIt in teamIt.units) {
				if (unitIt==closestUnit) {
					continue;
				}
				tempFloat = getDistanceMagnitude(transform,unitIt.transform);
				if ( closestDistance > tempFloat) {
					closestDistance = tempFloat;
					closestUnit = unitIt;
				} 
			}
			return closestUnit;
		}
		return null;
	}
		
	/// <summary>
	/// Linear scan by squared distance; an empty list gives null, and on ties the earlier unit wins
	/// because the comparison is strict.
	/// </summary>
	public Unit getClosestUnitFromList(List<Unit> units){
		if (units.Count==0) {
			return null;
		}
		Unit closestUnit = units.First();
		float closestDistance = getDistanceMagnitude(transform,closestUnit.transform);
		foreach (Unit unitIt in units) {
			if (unitIt==closestUnit) {
				continue;
			}
			tempFloat = getDistanceMagnitude(transform,unitIt.transform);
			if ( closestDistance > tempFloat) {
				closestDistance = tempFloat;
				closestUnit = unitIt;
			} 
		}
		return closestUnit;
	}

	/// <summary>
	/// Squared distance skips the square root and keeps the same ordering, so comparisons stay
	/// correct.
	/// </summary>
	float getDistanceMagnitude(Transform transformOne, Transform transformTwo){
		return (transformOne.position - transformTwo.position).sqrMagnitude;
	}

	public void AddDamage (Damage damage)
	{	
		// An active shield drops the hit entirely, without recording the attacker or refreshing
		// the combat clock.
		if (shieldIsActive) {return;}
		
		lastTimeItTookDamage = DateTime.Now;

		unitDamagers.addDamage(damage);
		Health -= damage.damage;
		// Health is clamped at 0, so 20 health taking 35 ends at 0, not -15, keeping the life bar
		// scale non-negative.
		if (Health < 0) {
			Health = 0;
		}
		// onDeath returns early once isAlive is false, so further hits on a dead unit do not
		// repeat death handling.
		if (Health <= 0) {
			onDeath(damage.HitIsFromPlayer);
		}
		
		refreshLifeBarDisplay();
		// Damage numbers appear only for hits dealt by the player or taken by the player.
		if (damage.HitIsFromPlayer || isPlayer) {
			DamageTextController.Instance.showDamage(damage);			
		}
	}
	
	protected virtual void onDeath (bool hitIsFromPlayer)
	{
		if (!isAlive) {
			return;
		} 
		isAlive=false;
		// A kill by the player on a unit outside the player team also gives the player kill
		// experience, in addition to the damage shares below.
		if (hitIsFromPlayer && !team.isPlayerTeam) {
			Gameplay.Instance.player.giveExperienceForKilledUnit(this,hitIsFromPlayer);
		}
		// Must run before Explode, which clears the team that the share check compares against.
		unitDamagers.giveXPToUnitsAndReset();
		
		Explode();
		
		// Returns the personality to the controller's pool so a respawned NPC can take one.
		if (npcPersonality!=null) {
			NpcPersonalitiesController.Instance.makePersonalityAvailable(npcPersonality);
			npcPersonality = null;
		}
		
		Selected=false;
		
		
		if (isPlayer) {
			// The player loses a fixed amount of experience on death, and the device vibrates if
			// vibrations are enabled.
			entityExperience.substractExperience(Gameplay.EXPERIENCE_SUBSTRACTED_AT_DEATH);
			if (MapAndLevelController.Instance.VibrationsAreEnabled) {
				Handheld.Vibrate();
			}
		}
		
	}
	
	protected virtual void Explode()
	{
		isAlive = false;
		
		// Plays the death sound only when the sound_enabled preference is 1, which is also the
		// default when it is unset.
		if (GetComponent<AudioSource>() != null && PlayerPrefs.GetInt("sound_enabled", 1)==1) {
			GetComponent<AudioSource>().Play();
		}
		
		// Leaving the team removes the unit from the lists that the enemy searches walk.
		Team = null;
		// The explosion is taken from a shared buffer, placed at this position and returned to the
		// buffer after 2 seconds.
		GameObjectsBuffer<BigExplosionsBuffer>.Instance.positionAndActivateAndReturnToBufferAfterXSeconds(transform.position,2);
		
	} 

	public void setName(){
		if (isPlayer) {
			NameBar.text = PlayerDataController.Instance.PlayerName;
		} else if (isEndPoint) {
			NameBar.text = "Drones Controller";
		} else { 
			NameBar.text = "Drone";
		}
	}
	
	public void setName(string Text){
		NameBar.text = Text;
	}
	
	/// <summary>
	/// Colour comes from TeamsController for the current team; the Team setter calls this whenever
	/// a team is assigned.
	/// </summary>
	void setNameTextColor(){
		NameBar.color = TeamsController.Instance.getColorByTeam(team);
	}
	
		
	protected void fillHealth(){
		Health = getFullHealthValue();
		refreshLifeBarDisplay();
	}
	
	/// <summary>
	/// Compares exactly against the health skill's full value, so raising maximum health makes a
	/// previously full unit count as not full.
	/// </summary>
	protected bool healthIsFull(){
		if (Health ==getFullHealthValue()) {
			return true;
		} else {
			return false;
		}
	}
	
	/// <summary>
	/// Full health is defined by the health skill, not by the initial field value of 100.
	/// </summary>
	int getFullHealthValue(){
		return skills.getHealthSkill().getFullHealthValue();
	}
	
	Vector3 LifeBarScale = new Vector3();
	/// <summary>
	/// Scales only the x axis to the health fraction and keeps y and z, so 40 of 100 health gives
	/// an x scale of 0.4.
	/// </summary>
	void refreshLifeBarDisplay(){
		if (LifeBar!=null) {
			lifeNormalisedToZeroToOne = getLifeNormalised();
			LifeBarScale.x = lifeNormalisedToZeroToOne;
			LifeBarScale.y = LifeBar.localScale.y;
			LifeBarScale.z = LifeBar.localScale.z;
			LifeBar.localScale = LifeBarScale;
		}
	}
	float getLifeNormalised(){
		lifeNormalisedToZeroToOne = (float)Health / getFullHealthValue();
		return lifeNormalisedToZeroToOne;
	}
	
	/// <summary>
	/// Activation blocks reuse and schedules deactivateShield after the duration skill's time. That
	/// method then schedules resetCanActivateShield after the cooldown, so a 3 s duration and a 10
	/// s cooldown allow the next activation 13 s later.
	/// </summary>
	public void activateShield()
	{
		if (canActivateShield) {
			putShieldOnCooldown();
			activateShieldVisually();
			shieldIsActive = true;
			Invoke ("deactivateShield", skills.getShieldDurationSkill().getDuration());
		}
	}
	public void putShieldOnCooldown(){
		canActivateShield = false;
		putShieldIconOnCoolDownForPlayer();
	}
	
	void putShieldIconOnCoolDownForPlayer()
	{
		if (isPlayer) {
		}
	}
	void takeShieldIconOutOfCoolDownForPlayer()
	{
		if (isPlayer) {
		}
	}
	
	void resetCanActivateShield(){
		takeShieldIconOutOfCoolDownForPlayer();
		canActivateShield = true;
	}

	public void deactivateShield()
	{
		deactivateShieldVisually();
		shieldIsActive = false;
		Invoke ("resetCanActivateShield", skills.getShieldCooldownSkill().getCooldownTime());
	}
	
	public void activateShieldVisually()
	{
		shieldEffect.gameObject.SetActive(true);
	}
	
	public void deactivateShieldVisually()
	{
		shieldEffect.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// For the player only, resets available skill points and refreshes the skill icon, skill
	/// displays and level display; Start calls it once.
	/// </summary>
	public void levelChanged()
	{
		if (isPlayer) {
			skills.resetAvailableSkillPoints();
			PlayerSkillsUIController.Instance.updateSKillsIcon();
			PlayerSkillsUIController.Instance.refreshDisplays();
			PlayerSkillsUIController.Instance.refreshLevelDisplay();
		}
	}
	
	public void experienceChanged()
	{
		if (isPlayer) {
			PlayerSkillsUIController.Instance.updateExperienceBar();
		}
	}
	
	public void giveExperienceForKilledUnit(Unit killedUnit, bool hitIsFromPlayer)
	{
		entityExperience.giveExperienceForKilledUnit(killedUnit, hitIsFromPlayer);
	}
	
	/// <summary>
	/// Refills health every time the object is enabled, including when a deactivated tank is
	/// reactivated by positionAndStart.
	/// </summary>
	void OnEnable () {
		fillHealth();
	}
	
	/// <summary>
	/// Refreshes the shot time that feeds LastTimeItWasInCombat.
	/// </summary>
	public void updateLastTimeItFired(){
		lastTimeItFired = DateTime.Now;
	}
	

	void substractExperienceOnDeath () {
		
	}
};
