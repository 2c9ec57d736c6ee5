/*
 * Plays one character's part in a scripted cutscene run by OpeningSceneWorldFive. Each Instruction
 * sets an animator trigger, a left, right or no direction, the current action and an optional
 * sprite flip. FixedUpdate copies the resulting movement into the Rigidbody2D every physics step.
 * Update recomputes that movement for Dragon and King, and a nonzero animationLength starts a
 * timer that tells the controller to continue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class StoryLinePlayerScriptWorldFive : MonoBehaviour
{

    private Vector2 movement;
    private Vector2 speed = new Vector2(3, 0);
    private Vector2 direction = new Vector2(-1, 0f);
    private Vector2 scenePoint;
    private Rigidbody2D rb2d;
    private Animator anim;
    private string currentAction = "nothing";
    private string currentResouce = "nothing";
    private SpriteRenderer spriteRederer;


    private bool shamanMovedOnScreen = false;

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
        if (currentAction.Equals("move") && currentResouce.Equals("Dragon"))
        {
            speed = new Vector2(8, 0);
            movement = new Vector2(speed.x * direction.x, speed.y * direction.y);
        } else if (currentAction.Contains("move") && currentResouce.Equals("King"))
        {
            movement = new Vector2(speed.x * direction.x, speed.y * direction.y);
        }
    }

    public void createAnimFromInstruction(Instruction instruction) {
        currentResouce = instruction.resource;
        currentAction = instruction.action;
        // Fetched again here so the trigger can be set even if an instruction arrives before
        // Start; spriteRederer still depends on Start.
        anim = GetComponent<Animator>();
        anim.SetTrigger(instruction.anim);

        if (instruction.direction.Equals("left"))
        {
            direction = new Vector2(-1, 0);
        }
        else if (instruction.direction.Equals("right"))
        {
            direction = new Vector2(1, 0);
        }
        else
        {
            direction = new Vector2(0, 0);
        }

        if (instruction.action.Equals("TurnOnAnim"))
        {
            anim.enabled = true;
        }

        movement = new Vector2(speed.x * direction.x, speed.y * direction.y);

        // UnFlip must be tested before Flip, since it also contains Flip.
        if (instruction.action.Contains("UnFlip"))
        {
            spriteRederer.flipX = false;
        }
        else if (instruction.action.Contains("Flip"))
        {
            spriteRederer.flipX = true;
        }

        if (instruction.animationLength != 0)
        {
            StartCoroutine(endAnimationAfter(instruction.animationLength));
        }
    }

    IEnumerator endAnimationAfter(float timeToWait)
    {
        yield return new WaitForSeconds(timeToWait);
        OpeningSceneWorldFive.instance.startNextInstructionOrYield();
    }

    private void FixedUpdate()
    {
        if (rb2d == null)
        {
            rb2d = GetComponent<Rigidbody2D>();
        }

        rb2d.velocity = movement;
    }
}
