/*
 * Keeps the skill screen and the experience HUD in step with the player's Skills and
 * entityExperience. Awake resolves every UI element by scene path, so it must run before the skill
 * setters or SkillBlocks call in. Skills and Skill setters call back into
 * refreshAvailableSkillPoints and refreshDisplays, and each SkillBlock adds itself to skillBlocks
 * so that refreshDisplays can reach it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class PlayerSkillsUIController : MonoBehaviour
{
    private GameObject skillsMenu;

    private static PlayerSkillsUIController instance;

    public static PlayerSkillsUIController Instance
    {
        get
        {
            return instance;
        }
    }

    private int currentExperience;
    private int totalExperienceForThisLevel;

    public List<SkillBlock> skillBlocks = new List<SkillBlock>();

    /// <summary>
    /// Reads and writes straight through to the player's Skills, so setting it here also triggers
    /// that setter's UI refresh.
    /// </summary>
    public int AvailableSkillPoints
    {
        get
        {
            return Gameplay.Instance.player.Skills.AvailableSkillPoints;
        }
        set
        {
            Gameplay.Instance.player.Skills.AvailableSkillPoints = value;
        }
    }

    private Text availableSkillPointsText;

    private Vector4 tempColor;

    private Transform currentExperienceBar;
    private Text levelText;

    RectTransform skillsIcon;
    Image skillsIconImage;
    Vector4 skillsIconImageNeutralIconColor;
    Vector2 skillsIconNeutralSize;

    Vector4 skillsIconImageActiveIconColor = new Color(0.15294118f, 1f, 0.26666668f, 1f);
    Vector2 skillsIconActiveSize = new Vector2(40, 40);

    void Awake()
    {
        if (Instance == null)
        {
            instance = this;
        }

        // Takes the second child of the Skills object, so reordering its children changes which
        // menu is toggled.
        skillsMenu = GameObject.Find("/UICanvas/Skills").transform.GetChild(1).gameObject;

        availableSkillPointsText = skillsMenu.transform.Find("Lower Pannel/Skill points value").gameObject.GetComponent<Text>();

        currentExperienceBar = GameObject.Find("/UICanvas/IngamePanel/ExperienceBar/Image").transform;

        skillsIcon = GameObject.Find("/UICanvas/Skills/bullets").GetComponent<RectTransform>();
        skillsIconImage = skillsIcon.GetComponent<Image>();
        // The icon's starting color and size are captured from the scene so updateSKillsIcon can
        // restore them.
        skillsIconImageNeutralIconColor = skillsIconImage.color;
        skillsIconNeutralSize = skillsIcon.sizeDelta;

        levelText = GameObject.Find("/UICanvas/IngamePanel/Level").GetComponent<Text>();
    }

    public void openSkillsMenu()
    {
        skillsMenu.SetActive(true);
    }

    public void closeSkillsMenu()
    {
        skillsMenu.SetActive(false);
    }

    public void refreshAvailableSkillPoints()
    {
        availableSkillPointsText.text = AvailableSkillPoints + "";

        updateSKillsIcon();
    }

    public void refreshDisplays()
    {
        foreach (SkillBlock skillBlock in skillBlocks)
        {
            skillBlock.refreshSkillWindow();
        }
    }

    public void refreshLevelDisplay()
    {
        levelText.text = "Level: " + Gameplay.Instance.player.entityExperience.Level;
    }

    Vector3 currentExperienceBarScale = new Vector3();

    public void updateExperienceBar()
    {
        currentExperience = Gameplay.Instance.player.entityExperience.ExperiencePoints;
        totalExperienceForThisLevel = Gameplay.Instance.player.entityExperience.getExperienceRequiredForNextLevel();

        // localScale is a struct copy, so it is edited and then assigned back.
        currentExperienceBarScale = currentExperienceBar.localScale;
        // Cast to float first so integer division doesn't truncate; e.g. 30 of 120 points gives a
        // bar width scale of 0.25.
        currentExperienceBarScale.x = (float)currentExperience / totalExperienceForThisLevel;

        currentExperienceBar.localScale = currentExperienceBarScale;
    }

    public void updateSKillsIcon()
    {
        // Any point left to spend enlarges the icon to 40 by 40 and tints it green; zero restores
        // the captured look.
        if (AvailableSkillPoints == 0)
        {
            skillsIcon.sizeDelta = skillsIconNeutralSize;
            skillsIconImage.color = skillsIconImageNeutralIconColor;
        }
        else
        {
            skillsIcon.sizeDelta = skillsIconActiveSize;
            skillsIconImage.color = skillsIconImageActiveIconColor;
        }
    }
}
