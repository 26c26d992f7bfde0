/*
 * Tracks one holder's experience total and level, and turns accumulated experience into levels.
 * The holder is notified on each change. For player units it also shows floating level and
 * experience texts.
 */
using UnityEngine;

public class EntityExperience  {

	private HolderOfEntityExperience holder;
	private int experiencePoints;
	private int level = 1;
	
	public EntityExperience(HolderOfEntityExperience holderParam)
	{
		holder = holderParam;
		ExperienceController.Instance.addSubscriber(this);
	}

	public int ExperiencePoints {
		get {
			return experiencePoints;
		}
	}

	public int Level {
		get {
			return level;
		}
		set {
			level = value;
			holder.levelChanged();
		}
	}
	
	public int getSkillPointsAvailable()
	{
		return level*3;
	}

	public int getExperienceRequiredForNextLevel()
	{
		return (200+(level*20));
	}

	public void addExperience(int amount)
	{
		experiencePoints += amount;
		// The comparison is strict. At level 1 the threshold is 220, so adding 500 leaves 280 and
		// reaches level 2. Then 280 > 240 leaves 40 at level 3. A total of exactly 220 would stay
		// at level 1. Each Level++ goes through the setter, so levelChanged fires once per level
		// gained.
		while(experiencePoints > getExperienceRequiredForNextLevel())
		{
			experiencePoints = experiencePoints - getExperienceRequiredForNextLevel();
			Level++;

			if(holder is Unit && (holder as Unit).isPlayer)
			{
				LevelTextController.Instance.showText((holder as Unit).transform);
			}
		}
		holder.experienceChanged();

		if(holder is Unit && (holder as Unit).isPlayer)
		{
			XPTextController.Instance.showText((holder as Unit).transform,amount,"+");
		}
	}

	public void substractExperience(int amount)
	{
		experiencePoints -= amount;
		holder.experienceChanged();
		
		if(holder is Unit && (holder as Unit).isPlayer)
		{
			XPTextController.Instance.showText((holder as Unit).transform,amount,"-");
		}

	}

	public void giveExperienceForKilledUnit(Unit killedUnit, bool hitIsFromPlayer)
	{
		addExperience(Gameplay.EXPERIENCE_FOR_KILLED_UNIT);
	}
	

}
