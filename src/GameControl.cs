/*
 * Runs one level of play and its end-of-level screens. Awake reads the current level's settings
 * from GameManager: the speed multipliers, the fire bar flag, the name, the background sprite and
 * the music. Start then looks up the hearts and the result-menu widgets. The optional countdown
 * moves the shared static state from paused to running. During play, other code calls
 * increaseScore, decreaseLife and increaseLife. Losing the last life opens the lost menu, and
 * displayDragonWonMenu opens the won menu. Both menus store stars and best score in PlayerPrefs.
 * Menu scenes skip all level setup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Fabric.Answers;

public class GameControl : MonoBehaviour
{
    /// <summary>
    /// Shared instance, set by the first GameControl to wake.
    /// </summary>
    public static GameControl instance;

    public enum GameState
    {
        GameRunning,
        GameOver,
        GamePaused
    };

    public GameObject levelSayingBackground;
    public bool doesCountDown;
    public bool isMenuScene;
    private float speedMultiplier = 1;
    private float enemySpeedMultiplier = 1;
    private bool isCountDownComplete;
    private bool firebarEnabled;
    public Text scoreTxt;
    public Text countDownTxt;
    public Text levelName;
    public Image redHitCanvas;
    /// <summary>
    /// Static, so every caller sees one state through isGameRunning and the other checks; Awake
    /// resets it in each scene.
    /// </summary>
    public static GameState state = GameState.GamePaused;
    /// <summary>
    /// Starts at 3, matching the three hearts; decreaseLife hides every heart whose index is at
    /// least this value.
    /// </summary>
    public int dragonLife = 3;

    private string levelNumber = "1-1";
    private int countDownValue = 3;
    private Image[] starArray = new Image[3];
    private Text[] scoreTextArray = new Text[3];
    private Text levelStatus;
    private Text totalScore;
    private Text enemiesKilled;
    private int gameLevel;
    private int score;
    private int numEnemiesKilled;
    private List<GameObject> heartList;
    private GameObject enemyPrefab;
    private GameObject heart1;
    private GameObject heart2;
    private GameObject heart3;
    private GameObject gameOverMenu;
    private GameObject goButton;
    private GameObject starContainer;
    private GameObject scoreContainer;
    private GameObject cancelMenuButton;
    private GameObject restartMenuButton;
    private GameObject backgroundScenery1;
    private GameObject backgroundScenery2;
    private GameObject fireBar;
    private GameObject canvas;
    private Level currentLevel;
    private AudioClip audioClip;
    private AudioSource audioSource;


    void Awake()
    {
        // The first instance becomes the shared one; a later one destroys its own GameObject,
        // though the rest of Awake still runs.
        if (null == instance)
        {
            instance = this;
        }
        else
        {
            Destroy(this.gameObject);
        }
        this.audioSource = GetComponent<AudioSource>();
        // A stored volume replaces the AudioSource's volume only when the key exists.
        if (PlayerPrefs.HasKey(Constants.VOLUME_LEVEL))
        {
            this.audioSource.volume = PlayerPrefs.GetFloat(Constants.VOLUME_LEVEL);
        }
        // Menu scenes only mark the game running and leave every level field at its default; Start
        // returns early for them too.
        if (this.isMenuScene)
        {
            state = GameState.GameRunning;
            return;
        }
        Application.targetFrameRate = 300;
        // The level begins paused, and countDown sets it to running when it reaches zero.
        state = GameState.GamePaused;
        this.levelNumber = GameManager.instance.getCurrentLevel();
        this.currentLevel = GameManager.instance.findAndReturnLevel(levelNumber);
        this.canvas = GameObject.Find("Canvas");
        this.speedMultiplier = currentLevel.speedMultiplier;
        this.enemySpeedMultiplier = currentLevel.enemySpeedMultiplier;
        this.firebarEnabled = currentLevel.fireBarEnabled;
        this.levelName.text = currentLevel.name;

        this.backgroundScenery1 = GameObject.Find("BG_Scenery");
        this.backgroundScenery2 = GameObject.Find("BG_Scenery_1");
        fireBar = GameObject.Find("fireBar");
        fireBar.SetActive(this.firebarEnabled);
        // A zero-length fade to alpha 0 hides the red hit overlay at once, so decreaseLife can
        // later flash it in and fade it out.
        this.redHitCanvas.CrossFadeAlpha(0, 0f, false);

        // Level music loops and is started only when the sound level is nonzero.
        if (GameManager.instance.getSoundLevel() != 0)
        {
            playAudioClip("Sounds/" + currentLevel.levelAudio, true);
        }
        // Hides the level banner after the level's keepSayingBackgroundAliveFor seconds.
        StartCoroutine(this.removeBackgroundBanner(currentLevel.keepSayingBackgroundAliveFor));
        ((SpriteRenderer)this.backgroundScenery1.GetComponent("SpriteRenderer")).sprite = Resources.Load(currentLevel.bgImage, typeof(Sprite)) as Sprite;
        ((SpriteRenderer)this.backgroundScenery2.GetComponent("SpriteRenderer")).sprite = Resources.Load(currentLevel.bgImage, typeof(Sprite)) as Sprite;
    }

    // Use this for initialization
    void Start()
    {
        if (this.isMenuScene)
        {
            return;
        }
        // Index order matters: hearts 0 to 2 stand for lives 1 to 3.
        this.heartList = new List<GameObject>();
        this.heartList.Add(GameObject.Find("heart1"));
        this.heartList.Add(GameObject.Find("heart2"));
        this.heartList.Add(GameObject.Find("heart3"));
        // Connect the information from the gameovermenu 
        setupGameOverScreen();

        if (this.doesCountDown)
        {
            beginCountDown();
        }
    }

    private void setupGameOverScreen()
    {
        gameOverMenu = GameObject.Find("world_menu");
        this.goButton = GameObject.Find("go_button");
        this.cancelMenuButton = GameObject.Find("cancel_level_button");
        this.restartMenuButton = GameObject.Find("restart_level_button");

        this.totalScore = GameObject.Find("TextTotalScore").GetComponent<Text>();
        this.levelStatus = GameObject.Find("TextLevelStatus").GetComponent<Text>();
        this.enemiesKilled = GameObject.Find("TextEnemiesDefeated").GetComponent<Text>();
        this.starContainer = GameObject.Find("Stars");
        this.scoreContainer = GameObject.Find("Scores");
        // Looks up three stars and three threshold labels, named with suffixes 0 to 2, in the same
        // order as scoreOne, scoreTwo and scoreThree.
        for (int i = 0; i <= 2; i++)
        {
            this.starArray[i] = GameObject.Find("gamestar_" + i).GetComponent<Image>();
            this.scoreTextArray[i] = GameObject.Find("ScoreValue_" + i).GetComponent<Text>();
        }
        this.scoreTextArray[0].text = currentLevel.scoreOne.ToString();
        this.scoreTextArray[1].text = currentLevel.scoreTwo.ToString();
        this.scoreTextArray[2].text = currentLevel.scoreThree.ToString();
        // The menu is hidden only after the lookups, because GameObject.Find returns active
        // objects only.
        this.gameOverMenu.SetActive(false);
    }

    /// <summary>
    /// Spawns a floating copy of the points under the canvas, adds them to the running score, and
    /// advances the fire bar when it is enabled. A kill is counted only when didEnemyDie is true.
    /// </summary>
    public void increaseScore(int value, bool didEnemyDie)
    {
        GameObject fadingScorePrefab = Instantiate(Resources.Load("FadingScore") as GameObject);
        // Passing false keeps the prefab's local layout relative to the canvas instead of its
        // world position.
        fadingScorePrefab.transform.SetParent(canvas.transform, false);
        fadingScorePrefab.GetComponent<FadingNumberScript>().setString(value.ToString());
        this.score += value;
        this.scoreTxt.text = "Score: " + score;
        if (this.firebarEnabled)
        {
            BarScript.instance.increaseFillAmount();
        }
        if (didEnemyDie)
        {
           this.numEnemiesKilled++;
        }	
    }

    IEnumerator removeBackgroundBanner(float timeToWait)
    {
        yield return new WaitForSeconds(timeToWait);
        this.levelSayingBackground.SetActive(false);
    }

    public int getTotalScore()
    {
        return this.score;
    }

    public int getNumEnemiesKilled()
    {
        return this.numEnemiesKilled;
    }

    public void decreaseLife()
    {
        // No damage and no red flash while the dragon is invincible or the game is not running.
        if (GameManager.instance.isDragonInvincible() || !isGameRunning())
        {
            return;
        }
        this.redHitCanvas.CrossFadeAlpha(0.8f, 0.0f, false);
        this.redHitCanvas.CrossFadeAlpha(0.0f,0.5f,false);
        // The flash still plays when lives are already 0, but nothing else changes.
        if (this.dragonLife == 0)
        {
            return;
        }
        if (firebarEnabled)
        {
            BarScript.instance.wipeBarOut();
        }
        this.dragonLife--;
        if (this.dragonLife != 0)
        {
            // Hides hearts from the last index down to the new life count. For example, going from
            // 3 lives to 2 hides only heart 2.
            for (int i = this.heartList.Count - 1; this.dragonLife <= i; i--)
            {
                this.heartList[i].SetActive(false);
            }
        }
        else
        {
            // Reaching zero lives opens the lost menu instead of updating the hearts.
            dragonLostMenu();
        }
    }

    public void increaseLife()
    {
        // Lives are capped at 3, one per heart.
        if (this.dragonLife > 2)
        {
            return;
        }
        this.dragonLife++;
        // Re-shows hearts 0 through dragonLife-1. For example, going from 1 life to 2 shows hearts
        // 0 and 1.
        for (int i = 0; i <= this.dragonLife - 1; i++)
        {
            this.heartList[i].SetActive(true);
        }
    }

    public void setGameState(GameState gameState)
    {
        GameControl.state = gameState;
    }

    public void gameOver()
    {
        GameControl.state = GameState.GameOver;
    }

    public bool isGameRunning()
    {
        return GameState.GameRunning == GameControl.state;
    }

    public void setGamePaused()
    {
        GameControl.state = GameState.GamePaused;
    }

    public bool isGamePaused()
    {
        return GameState.GamePaused == GameControl.state;
    }

    public bool isGameOver()
    {
        return GameState.GameOver == GameControl.state;
    }

    public int getGameLevel()
    {
        return this.gameLevel;
    }

    public void setGameLevel(int level)
    {
        this.gameLevel = level;
    }

    public void increaseGameLevel()
    {
        // The pre-increment then modulo cycles the level through 0 to 4. For example, 4 becomes 5,
        // and 5 % 5 gives 0.
        this.gameLevel = ++this.gameLevel % 5;
    }

    public float getGameSpeedMultiplier()
    {
        return this.speedMultiplier;
    }

    public float getEnemySpeedMultiplier()
    {
        return this.enemySpeedMultiplier;
    }
    public void setGameSpeedMultiplier(float speed)
    {
        this.speedMultiplier = speed;
    }

    /// <summary>
    /// Resets the count to 3 and shows it with the level name before the ticks start.
    /// </summary>
    public void beginCountDown()
    {
        this.countDownValue = 3;
        this.countDownTxt.text = string.Empty + this.countDownValue;
        this.countDownTxt.enabled = true;
        this.levelName.enabled = true;
        StartCoroutine(countDown());
    }

    /// <summary>
    /// Each run waits one second and takes one off the count. Until the count hits zero it starts a
    /// fresh copy of itself, so 3, 2, 1 take about three seconds in all. At zero the game runs and
    /// the texts are hidden.
    /// </summary>
    IEnumerator countDown()
    {
        yield return new WaitForSeconds(1.0f);
        this.countDownValue--;
        if (this.countDownValue == 0)
        {
            state = GameState.GameRunning;
            this.countDownTxt.enabled = false;
            this.levelName.enabled = false;
            this.isCountDownComplete = true;
        }
        else
        {
            StartCoroutine(countDown());
        }
        this.countDownTxt.text = string.Empty + this.countDownValue;
    }

    public bool getIsCountDownComplete()
    {
        return this.isCountDownComplete;
    }

    /// <summary>
    /// Reveals the kill count, the total score and then each star half a second apart. A star is
    /// filled, with a ding, for each threshold the score meets. The go button appears only once the
    /// last star has been handled.
    /// </summary>
    IEnumerator startDragonWonCouroutine()
    {
        Sprite starFilled = Resources.Load<Sprite>("menu/star_filled");
        yield return new WaitForSeconds(0.5f);
        enemiesKilled.text = "Enemies Destroyed: " + GameControl.instance.getNumEnemiesKilled();
        yield return new WaitForSeconds(0.5f);
        totalScore.text = "TotalScore: " + GameControl.instance.getTotalScore();
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i <= 2; i++)
        {
            if (i == 0 && score >= currentLevel.scoreOne)
            {
                // playAudioClip swaps the clip on the single AudioSource, so each ding replaces
                // the looping won music.
                playAudioClip("Sounds/coin_ding", false);
                starArray[i].sprite = starFilled;
                yield return new WaitForSeconds(0.5f);
            }
            else if (i == 1 && score >= currentLevel.scoreTwo)
            {
                playAudioClip("Sounds/coin_ding", false);
                starArray[i].sprite = starFilled;
                yield return new WaitForSeconds(0.5f);
            }
            else if (i == 2 && score >= currentLevel.scoreThree)
            {
                playAudioClip("Sounds/coin_ding", false);
                starArray[i].sprite = starFilled;
                yield return new WaitForSeconds(0.5f);
            }
        }
        goButton.SetActive(true);
    }

    /// <summary>
    /// Pauses the game and saves the result first. It then clears the score texts and hides the go
    /// button so that startDragonWonCouroutine can fill them in step by step.
    /// </summary>
    public void displayDragonWonMenu()
    {
        GameControl.state = GameState.GamePaused;
        playAudioClip("Sounds/level_ending_won", true);
        saveAndProcessScore(true);
        levelStatus.text = "Level Completed";
        totalScore.text = string.Empty;
        enemiesKilled.text = string.Empty;
        goButton.SetActive(false);
        cancelMenuButton.SetActive(false);
        restartMenuButton.SetActive(true);
        gameOverMenu.SetActive(true);
        StartCoroutine(startDragonWonCouroutine());
    }

    /// <summary>
    /// Pauses the game, saves the result as a loss, hides the star and score rows, and offers
    /// cancel and restart.
    /// </summary>
    private void dragonLostMenu()
    {
        GameControl.state = GameState.GamePaused;
        playAudioClip("Sounds/level_ending_lost", true);
        saveAndProcessScore(false);
        levelStatus.text = "Level Failed";
        enemiesKilled.text = "Retry?";
        totalScore.text = string.Empty;
        goButton.SetActive(false);
        cancelMenuButton.SetActive(true);
        restartMenuButton.SetActive(true);
        starContainer.SetActive(false);
        scoreContainer.SetActive(false);
        gameOverMenu.SetActive(true);
    }

    /// <summary>
    /// Stars come from the highest threshold the score meets. For example, with thresholds 100, 200
    /// and 300, a score of 250 earns 2. The running star total grows only by the gain over this
    /// level's stored best: a best of 1 and a new 2 adds 1. Missing keys read as 0 through GetInt's
    /// default.
    /// </summary>
    public void saveAndProcessScore(bool won)
    {
        int starsEarned = 0;
        int numStarsPerLvl = PlayerPrefs.GetInt(Constants.TOTAL_STARS_PER_LEVEL + levelNumber);
        int numStar = PlayerPrefs.GetInt(Constants.TOTAL_STARS);
        if (this.score >= currentLevel.scoreThree)
        {
            starsEarned = 3;
        }
        else if (this.score >= currentLevel.scoreTwo)
        {
            starsEarned = 2;
        }
        else if (this.score >= currentLevel.scoreOne)
        {
            starsEarned = 1;
        }
        if (won)
        {
            // A win unlocks the level named by nextLevel by storing 1 under its key, even when no
            // star was earned.
            PlayerPrefs.SetInt(Constants.LEVEL_OPEN + currentLevel.nextLevel, 1);
        }

        if (starsEarned > numStarsPerLvl)
        {
            PlayerPrefs.SetInt(Constants.TOTAL_STARS_PER_LEVEL + levelNumber, starsEarned);
            PlayerPrefs.SetInt(Constants.TOTAL_STARS, numStar + (starsEarned - numStarsPerLvl));
        }
        // The level's best score is overwritten only by a strictly higher score.
        if (this.score > (PlayerPrefs.GetInt(Constants.LEVEL_SCORE + levelNumber)))
        {
            PlayerPrefs.SetInt(Constants.LEVEL_SCORE + levelNumber, score);
        }
        // Save writes the changes to disk before the analytics event is logged.
        PlayerPrefs.Save();
        Fabric.Answers.Answers.LogLevelEnd(levelNumber, starsEarned, won);
    }

    public void setAudioSourceLevel(float volume)
    {
        audioSource.volume = volume;
    }

    /// <summary>
    /// Loads the clip by resource path and restarts the one shared AudioSource, which stops
    /// whatever it was playing.
    /// </summary>
    private void playAudioClip(string clipName, bool loop)
    {
        audioClip = Resources.Load<AudioClip>(clipName);
        audioSource.clip = audioClip;
        audioSource.loop = loop;
        audioSource.Play();
    }
}
