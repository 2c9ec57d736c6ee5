/*
 * Plays the world 4 opening cutscene from the OpeningScene_world4 JSON asset, one instruction per
 * call to startNextInstructionOrYield. Text steps show the Shaman or Dragon head and pass the line
 * to TeleType. Shaman and Dragon steps go to that actor's StoryLinePlayerScriptWorldFour. Start
 * runs the first step, and later steps happen only when the method is called again. After the last
 * instruction, it logs the end and loads the general level scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro.Examples;

public class OpeningSceneWorldFour : MonoBehaviour
{
    public enum GameState
    {
        GameRunning,
        GameOver,
        GamePaused
    };
    public static OpeningSceneWorldFour instance;
    /// <summary>
    /// Static state, set to running in Awake.
    /// </summary>
    public static GameState state = GameState.GamePaused;
    public Image imageHead;
    private int score;
    private InstructionList instructionList;
    private GameObject gameOverMenu;
    private GameObject goButton;
    private GameObject starContainer;
    private GameObject cancelMenuButton;
    private GameObject restartMenuButton;
    private GameObject canvas;
    private StoryLinePlayerScriptWorldFour dragonStoryLine;
    private StoryLinePlayerScriptWorldFour shamanStoryLine;
    private TeleType dialogText;
    private AudioClip audioClip;
    private AudioSource audioSource;
    private int counter;

    void Awake()
    {
        if (null == instance)
        {
            instance = this;
        }
        else
        {
            Destroy(this.gameObject);
        }
        state = GameState.GameRunning;
        canvas = GameObject.Find("Canvas");
        dialogText = GameObject.Find("TextDialog").GetComponent<TeleType>();
		dragonStoryLine = GameObject.Find("Dragon").GetComponent<StoryLinePlayerScriptWorldFour>();
		shamanStoryLine = GameObject.Find("Shaman").GetComponent<StoryLinePlayerScriptWorldFour>();
        audioSource = GetComponent<AudioSource>();
        // The volume is taken from GameManager's sound level.
        audioSource.volume = GameManager.instance.getSoundLevel();
    }

    // Use this for initialization
    void Start()
    {
        this.instructionList = new InstructionList();
        var jsonFile = Resources.Load("Assets/Scenes/OpeningScene_world4") as TextAsset;
        // Fills the new InstructionList in place from the JSON text.
        JsonUtility.FromJsonOverwrite(jsonFile.text, instructionList);
		startNextInstructionOrYield();
    }

    public void startNextInstructionOrYield()
    {
        // The cutscene ends when counter reaches the instruction count, right away for an empty
        // list.
        if (this.counter >= this.instructionList.instructions.Count)
        {
            Fabric.Answers.Answers.LogLevelEnd("world 4 - opening scene", 0, true);
            loadNextScene();
            return;
        }
        // Non-text steps hide the portrait with a transparent image.
        if (!this.instructionList.instructions[this.counter].resource.Equals("Text"))
        {
            this.imageHead.sprite = Resources.Load<Sprite>("Heads/fully_trans");
        }
        if (this.instructionList.instructions[this.counter].resource.Equals("Text"))
        {
            // Speakers other than Shaman and Dragon leave the current head unchanged.
            if (this.instructionList.instructions[this.counter].whoSaidIt.Equals("Shaman"))
            {
                this.imageHead.sprite = Resources.Load<Sprite>("Heads/head_shaman");
            }
            else if (this.instructionList.instructions[this.counter].whoSaidIt.Equals("Dragon"))
            {
                this.imageHead.sprite = Resources.Load<Sprite>("Heads/head_dragon");
            }
            this.dialogText.triggerNextText(this.instructionList.instructions[this.counter].text);
        } 
		else if (this.instructionList.instructions[this.counter].resource.Equals("Shaman"))
		{
			this.shamanStoryLine.createAnimFromInstruction(this.instructionList.instructions[this.counter]);
		}
		else if (this.instructionList.instructions[this.counter].resource.Equals("Dragon"))
		{
			this.dragonStoryLine.createAnimFromInstruction(this.instructionList.instructions[this.counter]);
		} 
        // Each call uses up one instruction.
        this.counter++;
    }

    public void loadNextScene()
    {
        SceneManager.LoadScene("Scenes/level_general");
    }
}
