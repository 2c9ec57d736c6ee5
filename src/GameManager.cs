/*
 * Keeps game-wide state that outlives scene loads: the level list read from a JSON resource, the
 * id of the level being played, and the sound volume. The first instance becomes the shared
 * instance and later copies are destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

public class GameManager : MonoBehaviour
{
    public static GameManager instance = null;

    private LevelList levelList;

    private string currentLevel = "1-1";

    private float soundVolume = 1.0f;

    private bool DEBUGMODEON = false;
    private bool isInvincible ; 

	void Awake()
    {
        if(instance == null) {
            instance = this;
        }
        else if(instance != this)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        // The level list is filled in Start, not Awake, so callers of getLevelList and
        // findAndReturnLevel need Start to have run first.
        levelList = new LevelList();
        TextAsset jsonText = Resources.Load("Assets/leveljson") as TextAsset;
        JsonUtility.FromJsonOverwrite(jsonText.text, levelList);

        if (PlayerPrefs.HasKey(Constants.VOLUME_LEVEL))
        {
            soundVolume = PlayerPrefs.GetFloat(Constants.VOLUME_LEVEL); 
        }
        else
        {
            soundVolume = 1.0f;
        }
    }

    public float getSoundLevel(){
        return soundVolume;
    }

    public void setSoundLevel(float soundVol){
        soundVolume = soundVol;
    }

    public LevelList getLevelList() {
        return levelList;
    }

    public void setCurrentLevel(string currentLevel) {
        this.currentLevel = currentLevel;
    }

    public string getCurrentLevel() {
        return currentLevel;
    }

    public void deleteAllPrefs() {
        PlayerPrefs.DeleteAll();
    }

    /// <summary>
    /// Searches the levels one by one for a matching id. An id with no match returns the first
    /// level, and an empty list makes that fallback throw.
    /// </summary>
    public Level findAndReturnLevel(string levelNumber) {
        for(int i = 0; i < levelList.levels.Count;i++) {
            if(levelNumber.Equals(levelList.levels[i].number)) {
                return levelList.levels[i];
            }
        }
        return levelList.levels[0];
    }

    public  bool isDebugModeOn() {
        return DEBUGMODEON;
    }

    public  bool isDragonInvincible() {
        return isInvincible;
    }
}
