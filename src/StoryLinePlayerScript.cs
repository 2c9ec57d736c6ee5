/*
 * Drives one character in a scripted cutscene and holds the serializable records that the script
 * is built from. A controller passes each Instruction to createAnimFromInstruction, which fires an
 * animator trigger, picks a horizontal direction, stores the action and may flip the sprite.
 * FixedUpdate then pushes the stored movement into the Rigidbody2D every physics step. A nonzero
 * animationLength starts a timer that hands control back to OpeningSceneControl.instance. Start
 * must run before the first instruction, because anim and spriteRederer are only fetched there.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// One scripted step; of its fields, this file reads resource, anim, direction, action and
/// animationLength.
/// </summary>
[Serializable]
public class Instruction
{
    public string resource;
    public string text;
    public string anim;
    public string direction;
    public string action;
    public float animationLength;
    public string whoSaidIt;
}

[Serializable]
public class Level
{
    public string name;
    public string number;
    public string nextLevel;
    public int scoreOne;
    public int scoreTwo;
    public int scoreThree;
    public float speedMultiplier;
    public float enemySpeedMultiplier;
    public string levelAudio;
    public string bgImage;
    public int starsToUnlock;
    public float keepSayingBackgroundAliveFor;
    public bool fireBarEnabled;
}

[Serializable]
public class LevelList
{
    public List<Level> levels;
}

[Serializable]
public class InstructionList
{
    public List<Instruction> instructions;
}

public class StoryLinePlayerScript : MonoBehaviour
{

    private Vector2 movement;
    private Vector2 speed = new Vector2(3, 0);
    private Vector2 direction = new Vector2(0, 0);
    private Vector2 scenePoint;
    private Rigidbody2D rb2d;
    private Animator anim;
    private string currentAction = "nothing";
    private string currentResouce = "nothing";
    private bool princessRanAlready = false;
    private SpriteRenderer spriteRederer;

    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
        rb2d = GetComponent<Rigidbody2D>();
        spriteRederer = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        // Equals is case-sensitive, so this branch needs the action "move" and the next one needs
        // "Move". While they match, they override speed every frame; for example, a Dragon moving
        // left gets (-7, 0).
        if (currentAction.Equals("move") && currentResouce.Equals("Dragon"))
        {
            speed = new Vector2(7, 0);
            movement = new Vector2(speed.x * direction.x, speed.y * direction.y);
        } else if (currentAction.Equals("Move") && currentResouce.Equals("KnightRunner"))
        {
            speed = new Vector2(9, 0);
            movement = new Vector2(speed.x * direction.x, speed.y * direction.y);
        }
    }

    public void createAnimFromInstruction(Instruction instruction){
        currentResouce = instruction.resource;
        anim.SetTrigger(instruction.anim);

        // direction and action must not be null, since Equals and Contains are called on them; any
        // other direction string means standing still.
        if (instruction.direction.Equals("left"))
        {
            direction = new Vector2(-1, 0);
        } else if (instruction.direction.Equals("right"))
        {
            direction = new Vector2(1, 0);
        } else
        {
            direction = new Vector2(0, 0);
        }

        if (instruction.action.Equals("TurnOnAnim"))
        {
            anim.enabled = true;
        }

        movement = new Vector2(speed.x * direction.x, speed.y * direction.y);
        currentAction = instruction.action;

        // UnFlip is tested first because "UnFlip" also contains "Flip".
        if (instruction.action.Contains("UnFlip")){
            spriteRederer.flipX = false;
        } else if (instruction.action.Contains("Flip")){
            spriteRederer.flipX = true;
        }

        if (instruction.animationLength != 0)
        {
            StartCoroutine(endAnimationAfter(instruction.animationLength));
        }
    }

    IEnumerator endAnimationAfter(float timeToWait)
    {
        // Runs once per timed instruction; the next instruction is started before this object's
        // Idle trigger is set.
        yield return new WaitForSeconds(timeToWait);
        OpeningSceneControl.instance.startNextInstructionOrYield();
        anim.SetTrigger("Idle");
    }

    private void FixedUpdate()
    {
        if (rb2d == null)
        {
            rb2d = GetComponent<Rigidbody2D>();
        }

        // Velocity is overwritten every physics step, so only movement decides how this character
        // moves.
        rb2d.velocity = movement;
    }
}
