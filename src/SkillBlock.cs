/*
 * One row of the skill screen, bound to a skill by its key. Start looks the skill up in the
 * player's Skills and registers the row with PlayerSkillsUIController. After that,
 * refreshSkillWindow redraws the level and shows or hides the increase button.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillBlock : MonoBehaviour
{
    public string skillName;
    public Skill skill;

    // Accesible via property
    private Text currentLevelText;
    private Text maximumLevelText;
    private GameObject addSkillButton;

    /// <summary>
    /// Child lookups run once on first use and are then cached.
    /// </summary>
    private Text CurrentLevelText
    {
        get
        {
            if (currentLevelText == null)
            {
                currentLevelText = transform.Find("levelDisplay/Level").gameObject.GetComponent<Text>();
            }
            return currentLevelText;
        }
    }

    private Text MaximumLevelText
    {
        get
        {
            if (maximumLevelText == null)
            {
                maximumLevelText = transform.Find("levelDisplay/Maximum Level").gameObject.GetComponent<Text>();
            }
            return maximumLevelText;
        }
    }

    private GameObject AddSkillButton
    {
        get
        {
            if (addSkillButton == null)
            {
                addSkillButton = transform.Find("IncreaseSkill").gameObject;
            }
            return addSkillButton;
        }
    }

    void Start()
    {
        // skillName must match one of the Skills key constants, otherwise the dictionary lookup
        // throws.
        skill = Gameplay.Instance.player.Skills.skills[skillName];
        PlayerSkillsUIController.Instance.skillBlocks.Add(this);

        MaximumLevelText.text = skill.MaximumSkillLevel + "";

        refreshSkillWindow();
    }

    public void refreshSkillWindow()
    {
        CurrentLevelText.text = skill.SkillLevel + "";

        // hide button if we reach maximum level or we have no available points
        if (skill.SkillLevel >= skill.MaximumSkillLevel || PlayerSkillsUIController.Instance.AvailableSkillPoints <= 0)
        {
            AddSkillButton.SetActive(false);
        }
        else
        {
            AddSkillButton.SetActive(true);
        }
    }

    public void IncreaseSkillLevel()
    {
        // The click goes through Skill.increaseSkillLevel, whose guards also reject it when the
        // skill is maxed or no points are left.
        skill.increaseSkillLevel();
    }

}
