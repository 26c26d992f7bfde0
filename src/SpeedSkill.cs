/*
 * A movement-speed skill whose every level adds a fixed amount to the shared tank base speed, up
 * to level 10.
 */
using UnityEngine;

/// <summary>
/// BASE_MOVE_SPEED is not read in this class; getSpeed starts from Gameplay.TANK_BASE_MOVE_SPEED.
/// </summary>
public class SpeedSkill : Skill {

    private const float BASE_MOVE_SPEED = 640f;
    private int skillLevel = 0;
    private int maximumSkillLevel = 10;
    

    public SpeedSkill(){
    }

    public override int SkillLevel{
        get {
            return skillLevel;
        }
        set {

            skillLevel = value;

            // Needs the skills back reference set before any level write.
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

    public float getSpeed(){
        // Each level adds 35, so level 10 sits 350 above Gameplay.TANK_BASE_MOVE_SPEED.
        return Gameplay.TANK_BASE_MOVE_SPEED + 35 * SkillLevel;
    }

}
