/*
 * A shield-duration skill whose level adds one to getDuration for every three levels, up to level
 * 9.
 */
using UnityEngine;

public class ShieldDurationSkill : Skill {

    private int skillLevel = 0;
    private int maximumSkillLevel = 9;

    public ShieldDurationSkill(){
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

    public float getDuration(){
        // Level 0 gives 1, level 5 gives 2, and the top level 9 gives 4.
        return 1f + (float) System.Math.Floor(skillLevel / 3f);
    }

}
