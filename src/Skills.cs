/*
 * Owns one unit's skill set and its pool of unspent points. Awake creates the ten skills, gives
 * each a back reference to this component and stores it under a string key; the typed getters and
 * SkillBlock look skills up by those keys. resetAvailableSkillPoints recomputes the pool from
 * experience, a player-only bonus and the running spent count. Every write to AvailableSkillPoints
 * on the player refreshes the skill UI.
 */
using UnityEngine;

public class Skills : MonoBehaviour
{
    /// <summary>
    /// These strings are the dictionary keys; a SkillBlock's skillName has to equal one of them.
    /// </summary>
    public const string DAMAGE_INCREASE_SKILL = "DAMAGE_INCREASE_SKILL";
    public const string CRIT_CHANCE_SKILL = "CRIT_CHANCE_SKILL";
    public const string CRIT_POWER_SKILL = "CRIT_POWER_SKILL";
    public const string SPEED_SKILL = "SPEED_SKILL";
    public const string HEALTH_SKILL = "HEALTH_SKILL";
    public const string BULLET_LIFE_TIME_SKILL = "BULLET_LIFE_TIME_SKILL";
    public const string BULLET_SPEED_SKILL = "BULLET_SPEED_SKILL";
    public const string BULLETS_PER_ROUND_SKILL = "BULLETS_PER_ROUND_SKILL";
    public const string SHIELD_DURATION_SKILL = "SHIELD_DURATION_SKILL";
    public const string SHIELD_COOLDOWN_SKILL = "SHIELD_COOLDOWN_SKILL";

    public Unit Unit;

    private int availableSkillPoints;
    /// <summary>
    /// Scratch value used only while resetAvailableSkillPoints adds up the total.
    /// </summary>
    private int totalSkillPointsAvailableTemp;

    /// <summary>
    /// Counts every point spent so far; it is subtracted from the recomputed total, so points
    /// already spent stay spent after a reset.
    /// </summary>
    public int spentSKillPoints = 0;

    public System.Collections.Generic.Dictionary<string, Skill> skills = new System.Collections.Generic.Dictionary<string, Skill>();

    public int AvailableSkillPoints
    {
        get
        {
            return availableSkillPoints;
        }
        set
        {
            availableSkillPoints = value;

            // Unit has to be assigned before the first write, since the setter reads it.
            if (Unit.isPlayer)
            {
                PlayerSkillsUIController.Instance.refreshAvailableSkillPoints(); 
            }
        }
    }

	void Awake()
    {
        DamageIncreaseSkill damageIncreaseSkill = new DamageIncreaseSkill();
        // The back reference is set before the skill is stored, because a skill's level setter and
        // increaseSkillLevel both reach through it.
        damageIncreaseSkill.skills = this;
        skills.Add(DAMAGE_INCREASE_SKILL, damageIncreaseSkill);

        CritChanceSkill critChanceSkill = new CritChanceSkill();
        critChanceSkill.skills = this;
        skills.Add(CRIT_CHANCE_SKILL, critChanceSkill);

        CritPowerSkill critPowerSkill = new CritPowerSkill();
        critPowerSkill.skills = this;
        skills.Add(CRIT_POWER_SKILL, critPowerSkill);

        SpeedSkill speedSkill = new SpeedSkill();
        speedSkill.skills = this;
        skills.Add(SPEED_SKILL, speedSkill);

        HealthSkill healthSkill = new HealthSkill();
        healthSkill.skills = this;
        skills.Add(HEALTH_SKILL, healthSkill);

        BulletLifeTimeSkill bulletLifeTimeSkill = new BulletLifeTimeSkill();
        bulletLifeTimeSkill.skills = this;
        skills.Add(BULLET_LIFE_TIME_SKILL, bulletLifeTimeSkill);

        BulletSpeedSkill bulletSpeedSkill = new BulletSpeedSkill();
        bulletSpeedSkill.skills = this;
        skills.Add(BULLET_SPEED_SKILL, bulletSpeedSkill);

        BulletsPerRoundSkill bulletsPerRoundSkill = new BulletsPerRoundSkill();
        bulletsPerRoundSkill.skills = this;
        skills.Add(BULLETS_PER_ROUND_SKILL, bulletsPerRoundSkill);

        ShieldDurationSkill shieldDurationSkill = new ShieldDurationSkill();
        shieldDurationSkill.skills = this;
        skills.Add(SHIELD_DURATION_SKILL, shieldDurationSkill);

        ShieldCooldownSkill shieldCooldownSkill = new ShieldCooldownSkill();
        shieldCooldownSkill.skills = this;
        skills.Add(SHIELD_COOLDOWN_SKILL, shieldCooldownSkill);
    }

    /// <summary>
    /// Builds a fresh list on each call, in the dictionary's enumeration order.
    /// </summary>
    public System.Collections.Generic.List<Skill> getNotMaxedOutSkills(){
        System.Collections.Generic.List<Skill> notMaxedOutSkills = new System.Collections.Generic.List<Skill>();

        foreach (System.Collections.Generic.KeyValuePair<string, Skill> entry in skills) {
            if (!entry.Value.isMaxedOut())
            {
                notMaxedOutSkills.Add(entry.Value);
            }
        }

        return notMaxedOutSkills;
    }

    public void clearSkillsState(){

        foreach (System.Collections.Generic.KeyValuePair<string, Skill> entry in skills) {
            // On the player each assignment refreshes all skill blocks, so the screen is redrawn
            // once per skill.
            entry.Value.SkillLevel = 0;
        }

        AvailableSkillPoints = 0;

    }

    public void spendPoint (){
        spentSKillPoints++;
        // Goes through the property rather than the field so the player's point display and icon
        // refresh.
        AvailableSkillPoints = AvailableSkillPoints - 1;
    }

    // Single getters for each skill
    public DamageIncreaseSkill getIncreaseDamageSkill()
    {
        // The indexer throws if the key is absent, and as yields null if the stored skill is
        // another type.
        return skills[DAMAGE_INCREASE_SKILL] as DamageIncreaseSkill;
    }

    public CritChanceSkill getCritChanceSkill()
    {
        return skills[CRIT_CHANCE_SKILL] as CritChanceSkill;
    }

    public CritPowerSkill getCritPowerSkill()
    {
        return skills[CRIT_POWER_SKILL] as CritPowerSkill;
    }

    public SpeedSkill getSpeedSkill()
    {
        return skills[SPEED_SKILL] as SpeedSkill;
    }

    public HealthSkill getHealthSkill()
    {
        return skills[HEALTH_SKILL] as HealthSkill;
    }

    public BulletLifeTimeSkill getBUlletLifeTimeSkill()
    {
        return skills[BULLET_LIFE_TIME_SKILL] as BulletLifeTimeSkill;
    }

    public BulletSpeedSkill getBulletSpeedSkill()
    {
        return skills[BULLET_SPEED_SKILL] as BulletSpeedSkill;
    }

    public BulletsPerRoundSkill getBulletsPerRoundSkill()
    {
        return skills[BULLETS_PER_ROUND_SKILL] as BulletsPerRoundSkill;
    }

    public ShieldDurationSkill getShieldDurationSkill()
    {
        return skills[SHIELD_DURATION_SKILL] as ShieldDurationSkill;
    }

    public ShieldCooldownSkill getShieldCooldownSkill()
    {
        return skills[SHIELD_COOLDOWN_SKILL] as ShieldCooldownSkill;
    }

    public void resetAvailableSkillPoints(){
        totalSkillPointsAvailableTemp = Unit.entityExperience.getSkillPointsAvailable();

        if (Unit.isPlayer)
        {
            totalSkillPointsAvailableTemp = totalSkillPointsAvailableTemp + getPlayerSkillPointsBonus();
        }

        // E.g. 4 points from experience plus a bonus of 10, with 3 spent, leaves 11 to spend.
        AvailableSkillPoints = totalSkillPointsAvailableTemp - spentSKillPoints;
    }

    public int getPlayerSkillPointsBonus (){
        return Gameplay.PLAYER_AVAILABLE_SKILL_POINTS_AT_START + (getLevelSkillPointsBonusForPlayer());
    }

    public int getLevelSkillPointsBonusForPlayer (){
        // Float division then floor: map level 3 gives 6, level 7 gives 2, and any level above 20
        // gives 0.
        return (int) System.Math.Floor(20f / MapAndLevelController.Instance.CurrentMapLevel);
    }

}
