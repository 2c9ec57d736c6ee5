/*
 * Plays the opening cutscene as a list of instructions loaded from a JSON text asset. Each call to
 * startNextInstructionOrYield runs the instruction at counter and then advances counter. A Text
 * instruction shows the speaker's head and hands the line to TeleType. Other resource names send
 * the instruction to the matching actor's StoryLinePlayerScript through createAnimFromInstruction.
 * Start runs the first instruction, and each later step happens only when the method is called
 * again. Once the list is used up, it logs the scene's end and loads the general level scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro.Examples;

public class OpeningSceneControl : MonoBehaviour
{
    public static OpeningSceneControl instance;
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
    private GameObject canvas;
    private StoryLinePlayerScript princessStoryLine;
    private StoryLinePlayerScript speedoKingStoryLine;
    private StoryLinePlayerScript dragonStoryLine;
    private StoryLinePlayerScript knightSpearRunnerStoryLine;
    private StoryLinePlayerScript cageStoryLine;
    private TeleType dialogText;
    private AudioClip kingAudioClip;
    private AudioClip dragonAudioClip;
    private AudioClip princessAudioClip;
    private AudioSource audioSource;
    /// <summary>
    /// Index of the next instruction to run; it starts at 0.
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
        canvas = GameObject.Find("Canvas");
        dialogText = GameObject.Find("TextDialog").GetComponent<TeleType>();
		princessStoryLine = GameObject.Find("Princess").GetComponent<StoryLinePlayerScript>();
		speedoKingStoryLine = GameObject.Find("SpeedoKing").GetComponent<StoryLinePlayerScript>();
		dragonStoryLine = GameObject.Find("Dragon").GetComponent<StoryLinePlayerScript>();
		knightSpearRunnerStoryLine = GameObject.Find("KnightSpearRunner").GetComponent<StoryLinePlayerScript>();
		cageStoryLine = GameObject.Find("Cage").GetComponent<StoryLinePlayerScript>();
        audioSource = GetComponent<AudioSource>();
        // The volume comes from GameManager's sound level; a level of 0 makes the cutscene silent.
        audioSource.volume = GameManager.instance.getSoundLevel();
        kingAudioClip = Resources.Load("Sounds/dragon-pain") as AudioClip;
        dragonAudioClip = Resources.Load("Sounds/dragon-pain") as AudioClip;
    }

    // Use this for initialization
    void Start()
    {
        this.instructionList = new InstructionList();
        var jsonFile = Resources.Load("Assets/Scenes/OpeningSceneJson") as TextAsset;
        // Fills the existing InstructionList's fields from the JSON text.
        JsonUtility.FromJsonOverwrite(jsonFile.text, instructionList);
		startNextInstructionOrYield();
    }

    public void startNextInstructionOrYield()
    {
        // Once every instruction has run, or at once if the list is empty, the scene ends.
        if (this.counter >= this.instructionList.instructions.Count)
        {
            Fabric.Answers.Answers.LogLevelEnd("opening scene", 0, true);
            loadNextScene();
            return;
        }
        // Non-text steps show a fully transparent head, so the last speaker's portrait does not
        // stay up during animations.
        if (!this.instructionList.instructions[this.counter].resource.Equals("Text"))
        {
            this.imageHead.sprite = Resources.Load<Sprite>("Heads/fully_trans");
        }
        if (this.instructionList.instructions[this.counter].resource.Equals("Text"))
        {
            // A speaker other than the three matched here keeps whatever head was shown before.
            if (this.instructionList.instructions[this.counter].whoSaidIt.Equals("King"))
            {
                // PlayOneShot plays the sound without replacing the source's current clip.
                audioSource.PlayOneShot(kingAudioClip);
                this.imageHead.sprite = Resources.Load<Sprite>("Heads/head_king");
            }
            else if (this.instructionList.instructions[this.counter].whoSaidIt.Equals("Princess"))
            {
                this.imageHead.sprite = Resources.Load<Sprite>("Heads/head_princess");
            }
            else if (this.instructionList.instructions[this.counter].whoSaidIt.Equals("Guard"))
            {
                this.imageHead.sprite = Resources.Load<Sprite>("Heads/head_guard");
            }
            this.dialogText.triggerNextText(this.instructionList.instructions[this.counter].text);
        } 
		else if (this.instructionList.instructions[this.counter].resource.Equals("SpeedoKing"))
		{
			this.speedoKingStoryLine.createAnimFromInstruction(this.instructionList.instructions[this.counter]);
		}
		else if (this.instructionList.instructions[this.counter].resource.Equals("Princess"))
		{
			this.princessStoryLine.createAnimFromInstruction(this.instructionList.instructions[this.counter]);
		} 
		else if (this.instructionList.instructions[this.counter].resource.Equals("Dragon"))
		{
			this.dragonStoryLine.createAnimFromInstruction(this.instructionList.instructions[this.counter]);
		}
		else if (this.instructionList.instructions[this.counter].resource.Equals("KnightRunner"))
		{
			this.knightSpearRunnerStoryLine.createAnimFromInstruction(this.instructionList.instructions[this.counter]);
		}
		else if (this.instructionList.instructions[this.counter].resource.Equals("Cage"))
		{
			this.cageStoryLine.createAnimFromInstruction(this.instructionList.instructions[this.counter]);
		}
        // Exactly one instruction is used per call, whatever branch was taken.
        this.counter++;
    }

    public void loadNextScene()
    {
        SceneManager.LoadScene("Scenes/level_general");
    }
}
