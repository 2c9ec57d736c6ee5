/*
 * Drives the world map. It caches the level info panel's UI elements by name and shows the
 * player's total stars. When a level icon is clicked, it fills the panel with that level's name,
 * unlock status, star rating and score thresholds. Clicking also records the level as current in
 * GameManager, where Dragon reads it to set its firing rules. The static scroll state is only
 * stored and returned here.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class WorldMapController : MonoBehaviour {
    public static WorldMapController instance;
    public enum ScrollState
    {
        ScrollLeft = 0,
        ScrollRight = 1,
        Stopped = 2
    }
    public static ScrollState state = ScrollState.Stopped;
    private AudioSource audioSource;

    private string levelNumber;

    private GameObject levelMenu;
    private GameObject goButton;
    private GameObject starContainer;
    private GameObject scoreContainer;
    private Text levelName;
    private Text levelStatus;
    private Text[] scoreTextArray = new Text[3];
    private Text totalStarCount;

    private Image starOne;
    private Image starTwo;
    private Image starThree;
    private Level level;

    private Sprite starFilled;
    private Sprite starUnfilled;

    private  int totalNumberOfUserStars;

    void Awake() {
        if (null == instance){
            instance = this;
        } else {
            Destroy(gameObject);
        }
      
        Application.targetFrameRate = 300;
        audioSource = GetComponent<AudioSource>();
        audioSource.volume = GameManager.instance.getSoundLevel();
        totalStarCount = GameObject.Find ("starCountText").GetComponent<Text>();
        starOne = GameObject.Find ("star_1").GetComponent<Image>();
        starTwo = GameObject.Find ("star_2").GetComponent<Image>();
        starThree = GameObject.Find ("star_3").GetComponent<Image>();
        starContainer = GameObject.Find ("Stars");
        scoreContainer = GameObject.Find ("ScorePanel");

        goButton = GameObject.Find ("go_button");
        levelMenu = GameObject.Find ("background_menu");
        levelName = GameObject.Find ("LevelName").GetComponent<Text>();
        levelStatus = GameObject.Find ("LevelStatus").GetComponent<Text>();

        starFilled = Resources.Load<Sprite>("menu/star_filled");
        starUnfilled = Resources.Load<Sprite>("menu/star_unfilled");

        // Score labels must be named score_0 to score_2, and they show the one-, two- and
        // three-star thresholds in that order.
        for(int i = 0; i <= 2; i++) {
            scoreTextArray[i] = GameObject.Find ("score_"+i).GetComponent<Text>();
        } 
    }

	void Start () {
        // GetInt returns 0 when no total has been saved, so a new player starts with zero stars.
        totalNumberOfUserStars = PlayerPrefs.GetInt(Constants.TOTAL_STARS);
        totalStarCount.text = totalNumberOfUserStars.ToString();
        levelMenu.SetActive(false);
	}
    
    public void setScrollState(ScrollState gameState) {
        state = gameState;
    }

    public  ScrollState getScrollState() {
        return state;
    }
    /// <summary>
    /// levelNumber is a level id such as "1-3". An id not in the list falls back to the first
    /// level's data, but the id itself is still stored as current.
    /// </summary>
    public void levelClicked(string levelNumber, bool isLevelLocked, int score) {
        GameManager.instance.setCurrentLevel(levelNumber);
        Level currentLevel = GameManager.instance.findAndReturnLevel(levelNumber);

        levelName.text = currentLevel.name;

        if(!isLevelLocked) { // if level is unlocked -> icon level logic

            // An unlocked level can still be gated by stars. With starsToUnlock at 10 and 7 stars
            // earned, the panel reads "10 stars required to unlock" and hides stars, scores and
            // the Go button. Debug mode skips this gate.
            if(totalNumberOfUserStars < currentLevel.starsToUnlock && !GameManager.instance.isDebugModeOn()) {
                levelStatus.text = currentLevel.starsToUnlock + " stars required to unlock";
                starContainer.SetActive(false);
                scoreContainer.SetActive(false);
                goButton.SetActive(false);
            }
            else if(score == 0) {
                levelStatus.text = "Play the Level Now"; 
                starThree.sprite = starUnfilled;
                starTwo.sprite = starUnfilled;
                starOne.sprite = starUnfilled;
                starContainer.SetActive(true);
                scoreContainer.SetActive(true);
                goButton.SetActive(true);
            }
            else {
                levelStatus.text = "Score: "+score.ToString();
                // Each star needs a score at or above its threshold, as GameControl awards it. For
                // example, with scoreOne at 100, a score of exactly 100 earns one star.
                if(score >= currentLevel.scoreThree) {
                    starThree.sprite = starFilled;
                    starTwo.sprite = starFilled;
                    starOne.sprite = starFilled;
                }
                else if(score >= currentLevel.scoreTwo) {
                    starThree.sprite = starUnfilled;
                    starTwo.sprite = starFilled;
                    starOne.sprite = starFilled;
                }
                else if(score >= currentLevel.scoreOne) {
                    starThree.sprite = starUnfilled;
                    starTwo.sprite = starUnfilled;
                    starOne.sprite = starFilled;
                }else {
                    starThree.sprite = starUnfilled;
                    starTwo.sprite = starUnfilled;
                    starOne.sprite = starUnfilled;
                }
                scoreContainer.SetActive(true);
                starContainer.SetActive(true);
                goButton.SetActive(true);
            }
            // The thresholds are written even on the star-gated path, where their container is
            // hidden.
            scoreTextArray[0].text = currentLevel.scoreOne.ToString();
            scoreTextArray[1].text = currentLevel.scoreTwo.ToString();
            scoreTextArray[2].text = currentLevel.scoreThree.ToString();
        }
        else { // if level is locked -> icon level logic
            scoreContainer.SetActive(false);
            starContainer.SetActive(false);
            levelStatus.text = "Locked"; 
            goButton.SetActive(false);
        }
        // The panel is hidden in Start and shown on every click, and cancelMenu hides it again.
        levelMenu.SetActive(true);
    }

    public void cancelMenu() {
        levelMenu.SetActive(false);
    }
}
