/*
 * A shield-cooldown skill whose level lowers getCooldownTime by one for every three levels, up to
 * level 10.
 */
using UnityEngine;

public class ShieldCooldownSkill : Skill {

    private int skillLevel = 0;
    private int maximumSkillLevel = 10;

    public ShieldCooldownSkill(){
    }

    public override int SkillLevel{
        get {
            return skillLevel;
        }
        set {

            skillLevel = value;

            if (skills.Unit.isPlayer)
            {
                PlayerSkillsUIController.Instance.refreshDisplays(); 
            }
        }
    }

    public override int MaximumSkillLevel{
        get {
            return maximumSkillLevel;
        }
        set {
            maximumSkillLevel = value;
        }
    }

    public float getCooldownTime(){
        // Level 0 gives 6, level 4 gives 5, and level 10 gives 6 minus 3, so 3.
        return 6f - (float) System.Math.Floor(skillLevel / 3f);
    }

}
