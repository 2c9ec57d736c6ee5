/*
 * Plays the world-three opening cutscene from a list of instructions loaded from a JSON resource.
 * Each instruction is either a line of dialogue or an animation for the Wizard or the Dragon
 * character. Start runs the first instruction, and each later call to startNextInstructionOrYield
 * runs the next one and advances counter. After the last one it logs the scene end and loads the
 * general level scene. Awake must have found the dialog text and both storyline components before
 * Start uses them.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro.Examples;
using UnityEngine.SceneManagement;

public class OpeningSceneWorldThree : MonoBehaviour
{
    public static OpeningSceneWorldThree instance;

    private int score;

    public Image imageHead;
    private InstructionList instructionList;

    private GameObject gameOverMenu;
    private GameObject goButton;
    private GameObject starContainer;
    private GameObject cancelMenuButton;
    private GameObject restartMenuButton;

    private GameObject canvas;

    private AudioClip audioClip;
    private AudioSource audioSource;
    private StoryLinePlayerScriptWorldThree dragonStoryLine;
    private StoryLinePlayerScriptWorldThree wizardStoryLine;

    private TeleType dialogText;

    public enum GameState
    {
        GameRunning = 0,
        GameOver = 1,
        GamePaused = 2
    }

    public static GameState state = GameState.GamePaused;

    void Awake()
    {
        if(null == instance) {
            instance = this;
        } else {
            Destroy(gameObject);
        }

        // state is static, so every instance shares it and its value survives scene loads unless
        // it is reset here.
        state = GameState.GameRunning;

        canvas = GameObject.Find("Canvas");
        dialogText = GameObject.Find("TextDialog").GetComponent<TeleType>(); 

        dragonStoryLine = GameObject.Find("Dragon").GetComponent<StoryLinePlayerScriptWorldThree>();
        wizardStoryLine = GameObject.Find("Wizard").GetComponent<StoryLinePlayerScriptWorldThree>();

        audioSource = GetComponent<AudioSource>();
        audioSource.volume = GameManager.instance.getSoundLevel();
    }

    void Start()
    {        
        instructionList = new InstructionList();
        TextAsset jsonText = Resources.Load("Assets/Scenes/OpeningScene_world3") as TextAsset;
        JsonUtility.FromJsonOverwrite(jsonText.text, instructionList);
        
        startNextInstructionOrYield();
    }

    private int counter;

    /// <summary>
    /// counter is the index of the next instruction and only this method advances it. An
    /// instruction whose resource is none of Text, Wizard or Dragon is therefore skipped with no
    /// output.
    /// </summary>
    public void startNextInstructionOrYield() {
        if(counter >= instructionList.instructions.Count) {
            Fabric.Answers.Answers.LogLevelEnd("world 3 - opening scene", 0, true);
            loadNextScene();
            return;
        }
        // Steps that are not dialogue blank the speaker portrait. A Text line from a speaker other
        // than Wizard or Dragon keeps whatever portrait is already shown.
        if(!instructionList.instructions[counter].resource.Equals("Text")) {
            imageHead.sprite = Resources.Load<Sprite>("Heads/fully_trans");
        }
        if(instructionList.instructions[counter].resource.Equals("Text")) {
            if(instructionList.instructions[counter].whoSaidIt.Equals("Wizard")) {
                imageHead.sprite = Resources.Load<Sprite>("Heads/head_wizard");
            }
            else if(instructionList.instructions[counter].whoSaidIt.Equals("Dragon")) {
                imageHead.sprite = Resources.Load<Sprite>("Heads/head_dragon");
            }
            
            dialogText.triggerNextText(instructionList.instructions[counter].text);
        }
        else if(instructionList.instructions[counter].resource.Equals("Wizard")) {
            wizardStoryLine.createAnimFromInstruction(instructionList.instructions[counter]);
        }
        else if(instructionList.instructions[counter].resource.Equals("Dragon")) {
            dragonStoryLine.createAnimFromInstruction(instructionList.instructions[counter]);
        }

        counter++;
    }

    public void loadNextScene() {
        SceneManager.LoadScene("Scenes/level_general", LoadSceneMode.Single);
    }
}
