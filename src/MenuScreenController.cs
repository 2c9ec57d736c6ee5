/*
 * Runs the title menu. It shows Continue only when saved progress exists, asks for confirmation
 * before a new game wipes that progress, and lets the player set and save the volume. Progress is
 * detected by the unlock flag for level 1-2 in PlayerPrefs, and each button handler logs an
 * Answers event before acting.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuScreenController : MonoBehaviour {
    public GameObject resetCanvas;
    public GameObject continueButton;
    public GameObject settingsPanel;
    public Slider volumeSlider;

    private GameObject newGameButtonGameObject;
    private GameObject settingsButtonGameObject;

    private RectTransform settingsRectTransform;

	void Start () {
        if (PlayerPrefs.GetInt(Constants.LEVEL_OPEN+"1-2") == 1)
        {
            continueButton.SetActive(true);
        }
        else
        {
            continueButton.SetActive(false);
        }

        if(PlayerPrefs.HasKey(Constants.VOLUME_LEVEL)) {
            volumeSlider.value = PlayerPrefs.GetFloat(Constants.VOLUME_LEVEL);
        }
        else {
            volumeSlider.value = 1;
        }

        newGameButtonGameObject = GameObject.Find("NewGameButton");
        settingsButtonGameObject =  GameObject.Find("Menu_ButtonSettings");  
        settingsRectTransform = (RectTransform) settingsButtonGameObject.GetComponent("RectTransform");

	    // Without a Continue button, the settings button is re-anchored to the vertical middle of
	    // its parent and its y offset is zeroed, which centres it vertically.
	    if(!continueButton.active){
            settingsRectTransform.anchorMin = new Vector2(0f, .5f);
            settingsRectTransform.anchorMax = new Vector2(1f, .5f);
            settingsRectTransform.anchoredPosition = new Vector2(settingsRectTransform.anchoredPosition.x, 0f);
        }
    }

    public void continueMenuClicked()
    {
        Fabric.Answers.Answers.LogCustom("Menu Scene - Continue Clicked");
        SceneManager.LoadScene("Scenes/World_Select", LoadSceneMode.Single);
    }

    public void newGameClicked()
    {
        // When progress exists, the reset dialog opens instead of the scene loading, so a new game
        // starts only after resetConfirmClicked.
        if (PlayerPrefs.GetInt(Constants.LEVEL_OPEN+"1-2") == 1)
        {
            Fabric.Answers.Answers.LogCustom("Menu Scene - Already Started");
            resetCanvas.SetActive(true);
        }
        else
        {
            Fabric.Answers.Answers.LogCustom("Menu Scene - Brand New");
            SceneManager.LoadScene("Scenes/World_Select", LoadSceneMode.Single);
        }
    }

    public void resetConfirmClicked()
    {
        Fabric.Answers.Answers.LogCustom("Menu Scene - Reset Confirm");
        // DeleteAll clears every saved key, including unlock flags, the star total and the volume,
        // not only level progress.
        PlayerPrefs.DeleteAll();
        SceneManager.LoadScene("Scenes/World_Select", LoadSceneMode.Single);
    }

    public void settingsInvoked()
    {
        Fabric.Answers.Answers.LogCustom("Menu Scene - Cancel Invoked");
        settingsPanel.SetActive(true);
    }

    public void resetCancelSelected()
    {
        Fabric.Answers.Answers.LogCustom("Menu Scene - Reset Canvas Cancel");
        resetCanvas.SetActive(false);
    }

    public void cancelSelected()
    {
        Fabric.Answers.Answers.LogCustom("Menu Scene - Done");
        settingsPanel.SetActive(false);
    }

    public void settingsConfirm(){
        Fabric.Answers.Answers.LogCustom("Menu Scene - Settings Confirm");
        // The volume is saved for later sessions and also passed to GameManager, whose
        // getSoundLevel the sound calls read, and to GameControl.
        PlayerPrefs.SetFloat(Constants.VOLUME_LEVEL, volumeSlider.value);
        GameManager.instance.setSoundLevel(volumeSlider.value);
        GameControl.instance.setAudioSourceLevel(volumeSlider.value);
        settingsPanel.SetActive(false);
    }

    public void ValueChangeCheck () {
    }
}
