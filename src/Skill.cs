/*
 * Base for upgradeable skills; subclasses store the level, and this class spends the owner's
 * points to raise it.
 */
using UnityEngine;

public abstract class Skill{

    public Skills skills;

    protected Skill(){
    }

    public abstract int SkillLevel{ get; set; }
    public abstract int MaximumSkillLevel { get; set; }

    public void increaseSkillLevel(){
        if (SkillLevel < MaximumSkillLevel && skills.AvailableSkillPoints > 0)
        {
            // Spending first means the level setter's refresh already sees the reduced point
            // count.
            skills.spendPoint();
            SkillLevel = SkillLevel + 1;
        }
    }

    public bool isMaxedOut(){
        if (SkillLevel == MaximumSkillLevel)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
