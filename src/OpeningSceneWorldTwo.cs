/*
 * Plays the world-two opening cutscene from a JSON instruction list. Each entry is either dialogue
 * or an animation for the Dragon or the WiseTree character. Start triggers the first entry, and
 * each further call to startNextInstructionOrYield handles one entry and moves counter forward.
 * Once all entries are used it logs the scene end and loads the general level. Dialogue lines also
 * play a sound tied to the speaker.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro.Examples;
using UnityEngine.SceneManagement;

public class OpeningSceneWorldTwo : MonoBehaviour
{
    public static OpeningSceneWorldTwo instance;

    private int score;

    public Image imageHead;
    private InstructionList instructionList;

    private GameObject gameOverMenu;
    private GameObject goButton;
    private GameObject starContainer;
    private GameObject cancelMenuButton;
    private GameObject restartMenuButton;

    private GameObject canvas;
    private AudioSource audioSource;
    private StoryLinePlayerScriptWorldTwo dragonStoryLine;
    private StoryLinePlayerScriptWorldTwo treeStoryLine;

    private TeleType dialogText;

    private AudioClip treeAudioClip;
    private AudioClip dragonAudioClip;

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

        state = GameState.GameRunning;

        canvas = GameObject.Find("Canvas");
        dialogText = GameObject.Find("TextDialog").GetComponent<TeleType>(); 

        dragonStoryLine = GameObject.Find("Dragon").GetComponent<StoryLinePlayerScriptWorldTwo>();
        treeStoryLine = GameObject.Find("WiseTree").GetComponent<StoryLinePlayerScriptWorldTwo>();

        audioSource = GetComponent<AudioSource>();
        audioSource.volume = GameManager.instance.getSoundLevel();
        // Both clips are loaded once here so each dialogue line can play its speaker's sound
        // without another resource lookup.
        treeAudioClip = Resources.Load("Sounds/tree-creak") as AudioClip;
        dragonAudioClip = Resources.Load("Sounds/dragon-pain") as AudioClip;
    }

    void Start()
    {        
        instructionList = new InstructionList();
        TextAsset jsonText = Resources.Load("Assets/Scenes/OpeningScene_world2") as TextAsset;
        JsonUtility.FromJsonOverwrite(jsonText.text, instructionList);
        
        startNextInstructionOrYield();
    }

    private int counter;

    public void startNextInstructionOrYield() {
        // The bounds check comes first, so a call made after the last entry only loads the next
        // scene and does not index past the list.
        if(counter >= instructionList.instructions.Count) {
            Fabric.Answers.Answers.LogLevelEnd("world 2 - opening scene", 0, true);
            loadNextScene();
            return;
        }
        if(!instructionList.instructions[counter].resource.Equals("Text")) {
            imageHead.sprite = Resources.Load<Sprite>("Heads/fully_trans");
        }
        // A Text entry from Tree or Dragon sets that speaker's portrait and sound. Any other
        // speaker shows the text silently and leaves the portrait as it was, which is transparent
        // if the previous entry was an animation.
        if(instructionList.instructions[counter].resource.Equals("Text")) {
            if(instructionList.instructions[counter].whoSaidIt.Equals("Tree")) {
                audioSource.PlayOneShot (treeAudioClip);
                imageHead.sprite = Resources.Load<Sprite>("Heads/head_tree");
            }
            else if(instructionList.instructions[counter].whoSaidIt.Equals("Dragon")) {
                audioSource.PlayOneShot (dragonAudioClip);
                imageHead.sprite = Resources.Load<Sprite>("Heads/head_dragon");
            }
            
            dialogText.triggerNextText(instructionList.instructions[counter].text);
        }
        else if(instructionList.instructions[counter].resource.Equals("Tree")) {
            treeStoryLine.createAnimFromInstruction(instructionList.instructions[counter]);
        }
        else if(instructionList.instructions[counter].resource.Equals("Dragon")) {
            dragonStoryLine.createAnimFromInstruction(instructionList.instructions[counter]);
        }

        // The increment also covers entries whose resource matches none of the branches, so those
        // entries are skipped.
        counter++;
    }

    public void loadNextScene() {
        SceneManager.LoadScene("Scenes/level_general", LoadSceneMode.Single);
    }
}
