/*
 * Plays the world 5 opening cutscene from the OpeningScene_world5 JSON asset, one instruction per
 * call to startNextInstructionOrYield. The counter field picks the instruction and moves forward
 * after each one. Text steps set the speaker's head (King, Dragon, or Knight) and pass the line to
 * TeleType. King, KnightOne, KnightTwo and Dragon steps go to that actor's
 * StoryLinePlayerScriptWorldFive. Start runs the first step, and later steps happen only when the
 * method is called again. After the last one, the scene's end is logged and the general level
 * scene loads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro.Examples;

public class OpeningSceneWorldFive : MonoBehaviour
{
    public static OpeningSceneWorldFive instance;
    public enum GameState
    {
        GameRunning,
        GameOver,
        GamePaused
    };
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
    private StoryLinePlayerScriptWorldFive dragonStoryLine;
    private StoryLinePlayerScriptWorldFive kingStoryLine;
    private StoryLinePlayerScriptWorldFive knightOneStoryLine;
    private StoryLinePlayerScriptWorldFive knightTwoStoryLine;
    private TeleType dialogText;
    private AudioClip audioClip;
    private AudioSource audioSource;
    /// <summary>
    /// Index of the next instruction; it starts at 0.
    /// </summary>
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
        dialogText = GameObject.Find("TextDialog").GetComponent<TeleType>();
		dragonStoryLine = GameObject.Find("Dragon").GetComponent<StoryLinePlayerScriptWorldFive>();
		kingStoryLine = GameObject.Find("King").GetComponent<StoryLinePlayerScriptWorldFive>();
        knightOneStoryLine = GameObject.Find("KnightSpear").GetComponent<StoryLinePlayerScriptWorldFive>();
        // The scene's two knight objects, KnightSpear and KnightSpear (1), serve the KnightOne and
        // KnightTwo resources.
        knightTwoStoryLine = GameObject.Find("KnightSpear (1)").GetComponent<StoryLinePlayerScriptWorldFive>();
        audioSource = GetComponent<AudioSource>();
        // The volume is taken from GameManager's sound level.
        audioSource.volume = GameManager.instance.getSoundLevel();
    }

    // Use this for initialization
    void Start()
    {
        this.instructionList = new InstructionList();
        var jsonFile = Resources.Load("Assets/Scenes/OpeningScene_world5") as TextAsset;
        // Overwrites the fields of the new InstructionList with the JSON contents.
        JsonUtility.FromJsonOverwrite(jsonFile.text, instructionList);
		startNextInstructionOrYield();
    }

    public void startNextInstructionOrYield()
    {
        // Ends the cutscene once counter reaches the instruction count; an empty list ends it on
        // the first call.
        if (this.counter >= this.instructionList.instructions.Count)
        {
            Fabric.Answers.Answers.LogLevelEnd("world 5 - opening scene", 0, true);
            loadNextScene();
            return;
        }
        // Animation steps blank the portrait with a transparent head image.
        if (!this.instructionList.instructions[this.counter].resource.Equals("Text"))
        {
            this.imageHead.sprite = Resources.Load<Sprite>("Heads/fully_trans");
        }
        if (this.instructionList.instructions[this.counter].resource.Equals("Text"))
        {
            if (this.instructionList.instructions[this.counter].whoSaidIt.Equals("King"))
            {
                this.imageHead.sprite = Resources.Load<Sprite>("Heads/head_king");
            }
            else if (this.instructionList.instructions[this.counter].whoSaidIt.Equals("Dragon"))
            {
                this.imageHead.sprite = Resources.Load<Sprite>("Heads/head_dragon");
            }
            else if (this.instructionList.instructions[this.counter].whoSaidIt.Equals("Knight"))
            {
                // A Knight speaker uses the guard head; unmatched speakers keep the previous head.
                this.imageHead.sprite = Resources.Load<Sprite>("Heads/head_guard");
            }
            this.dialogText.triggerNextText(this.instructionList.instructions[this.counter].text);
        } 
		else if (this.instructionList.instructions[this.counter].resource.Equals("King"))
		{
			this.kingStoryLine.createAnimFromInstruction(this.instructionList.instructions[this.counter]);
		}
        else if (this.instructionList.instructions[this.counter].resource.Equals("KnightOne"))
        {
            this.knightOneStoryLine.createAnimFromInstruction(this.instructionList.instructions[this.counter]);
        }
        else if (this.instructionList.instructions[this.counter].resource.Equals("KnightTwo"))
        {
            this.knightTwoStoryLine.createAnimFromInstruction(this.instructionList.instructions[this.counter]);
        }
		else if (this.instructionList.instructions[this.counter].resource.Equals("Dragon"))
		{
			this.dragonStoryLine.createAnimFromInstruction(this.instructionList.instructions[this.counter]);
		} 
        // Advances one step per call.
        this.counter++;
    }

    public void loadNextScene()
    {
        SceneManager.LoadScene("Scenes/level_general");
    }
}
