/*
 * Drives the in-game HUD. Awake finds the UI objects by scene path, and a once-per-second tick
 * counts the match clock down. The clock only moves while timeShouldRun is set, and reaching zero
 * calls Gameplay.onLoss. The victory, loss and pause panels are shown on request, and Update turns
 * the first click into the start of play and Escape into pause or resume.
 */
using UnityEngine;
using UnityEngine.UI;

public class GeneralUIController : MonoBehaviour
{
    private static GeneralUIController instance;

    public static GeneralUIController Instance
    {
        get
        {
            return instance;
        }
    }

    public GameObject victoryPanel;
    public GameObject lossPanel;
    public Text startText;
    public GameObject pausePanel;

    public Text mapLevel;

    private Text Timeleft;
    public bool timeShouldRun;
    private float currentTimeLeft;

    void Awake()
    {
        // Only the first controller to wake becomes the shared instance; a later one still
        // resolves its own UI references but is never returned by Instance.
        if (Instance == null)
        {
            instance = this;
        }

        Timeleft = GameObject.Find("/UICanvas/IngamePanel/Timeleft").GetComponent<Text>();
        // transform.Find is used for the panels because it also reaches inactive children, which
        // GameObject.Find skips.
        victoryPanel = GameObject.Find("/UICanvas").transform.Find("Victory panel").gameObject;
        lossPanel = GameObject.Find("/UICanvas").transform.Find("Loss panel").gameObject;
        startText = GameObject.Find("/UICanvas/IngamePanel").transform.Find("StartText").GetComponent<Text>();
        pausePanel = GameObject.Find("/UICanvas").transform.Find("Pause Panel").gameObject;

        mapLevel = GameObject.Find("/UICanvas/IngamePanel/Map level").GetComponent<Text>();
    }

    void Start()
    {
        startText.gameObject.SetActive(true);

        currentTimeLeft = Gameplay.Instance.MaximumMatchTime;
        refreshTimer();

        // Timer ticks every second
        InvokeRepeating("substractTime", 1f, 1f);

        mapLevel.text = "Map level: " + MapAndLevelController.Instance.CurrentMapLevel;
    }

    public void stopTime()
    {
        timeShouldRun = false;
    }

    public void startTime()
    {
        timeShouldRun = true;
    }

    /// <summary>
    /// Called by name from InvokeRepeating, so renaming it stops the clock without any error. While
    /// the clock is stopped the tick is skipped, but the schedule keeps running.
    /// </summary>
    private void substractTime()
    {
        if (timeShouldRun)
        {
            currentTimeLeft = currentTimeLeft - 1;

            // Clamped so the display never shows a negative count and the zero test below can
            // match.
            if (currentTimeLeft < 0)
            {
                currentTimeLeft = 0;
            }

            refreshTimer();

            if (currentTimeLeft == 0)
            {
                // The player has lost
                Gameplay.Instance.onLoss();
            }
        }
    }

    private void refreshTimer()
    {
        Timeleft.text = currentTimeLeft + "";
    }

    public void stopTimeleftTimer()
    {
        timeShouldRun = false;
    }

    public void startTimeleftTimer()
    {
        timeShouldRun = true;
    }

    public void RestartButtonEvent()
    {
        Gameplay.Instance.reloadScene();
    }

    public void backToMenu()
    {
        Gameplay.goToMenu();
    }

    public void ExitButtonEvent()
    {
        Time.timeScale = 1;
    }

    public void showMenu()
    {
        pausePanel.SetActive(true);

        Gameplay.Instance.pauseGame();
    }

    public void hideMenu()
    {
        pausePanel.SetActive(false);

        Gameplay.Instance.resumeGame();
    }

    public void showVictoryPanel()
    {
        victoryPanel.SetActive(true);
    }

    public void showLossPanel()
    {
        lossPanel.SetActive(true);
    }

    /// <summary>
    /// Invoke looks the method up by its string name after one second, so showVictoryPanel must
    /// keep that exact name.
    /// </summary>
    public void showVictoryPanelAfterAFewSeconds()
    {
        Invoke("showVictoryPanel", 1f);
    }

    public void showLossPanelAfterAFewSeconds()
    {
        Invoke("showLossPanel", 1f);
    }

    /// <summary>
    /// The branches are exclusive, so the Escape that pauses in one frame cannot also reach the
    /// Paused branch and resume in that same frame.
    /// </summary>
    void Update()
    {
        // Hides the "Click anywhere to start"
        if (Gameplay.Instance.CurrentGameState == Gameplay.GameState.None && Input.GetMouseButtonDown(0))
        {
            Instance.startText.gameObject.SetActive(false);
            Gameplay.Instance.resumeGame();
        }
        else if (Gameplay.Instance.CurrentGameState == Gameplay.GameState.Playing && Input.GetKeyDown(KeyCode.Escape))
        {
            showMenu();
        }
        else if (Gameplay.Instance.CurrentGameState == Gameplay.GameState.Paused && Input.GetKeyDown(KeyCode.Escape))
        {
            hideMenu();
        }
    }

}
