/*
 * Plays one character's part in a scripted cutscene run by OpeningSceneWorldThree. Each
 * Instruction sets an animator trigger, a direction, the current action and an optional sprite
 * flip, and FixedUpdate writes the resulting movement into the Rigidbody2D every physics step. The
 * controller is told to continue either by the timer started for a nonzero animationLength or by
 * Update, a single time, when a moving Wizard has entered the screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class StoryLinePlayerScriptWorldThree : MonoBehaviour
{

    private Vector2 movement;
    private Vector2 speed = new Vector2(3, 0);
    private Vector2 direction = new Vector2(0f, 0f);
    private Vector2 scenePoint;
    private Rigidbody2D rb2d;
    private Animator anim;
    private string currentAction = "nothing";
    private string currentResouce = "nothing";
    private SpriteRenderer spriteRederer;
    

    /// <summary>
    /// Never reset once true, so the Wizard's entry stop and its controller call run only once per
    /// object.
    /// </summary>
    private bool wizardMovedOnScreen = false;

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
        }else if (currentAction.Equals("move") && currentResouce.Equals("Wizard") && !wizardMovedOnScreen)
        {
            movement = new Vector2(speed.x * direction.x, speed.y * direction.y);
            // Screen pixels are compared. On a 1280-pixel-wide screen the threshold is 1088, so
            // the Wizard walks on at x 1150 and halts at x 1000, which starts the next
            // instruction.
            Vector2 screenPos = Camera.main.WorldToScreenPoint(rb2d.position);
            if (Screen.width * 0.85 > screenPos.x){
                wizardMovedOnScreen = true;
                speed = new Vector2(0, 0);
                movement = new Vector2(0, 0);
                OpeningSceneWorldThree.instance.startNextInstructionOrYield();
            }
            
        } else if (currentAction.Equals("Stop") && currentResouce.Equals("Wizard"))
        {
            // Both values are zeroed every frame while the Wizard's action is "Stop". Because
            // speed stays zero afterwards, a later left or right instruction computes (0, 0) until
            // Update assigns a new speed.
            speed = new Vector2(0, 0);
            movement = new Vector2(0, 0);
        }
    }

    public void createAnimFromInstruction(Instruction instruction) {
        currentResouce = instruction.resource;
        currentAction = instruction.action;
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

        if (instruction.action.Contains("UnFlip")){
            spriteRederer.flipX = false;
        } else if (instruction.action.Contains("Flip")){
            spriteRederer.flipX = true;
        }

        if (instruction.animationLength != 0)
        {
            // A zero length starts no timer, so this object does not advance the script for that
            // instruction.
            StartCoroutine(endAnimationAfter(instruction.animationLength));
        }
    }

    IEnumerator endAnimationAfter(float timeToWait)
    {
        yield return new WaitForSeconds(timeToWait);
        OpeningSceneWorldThree.instance.startNextInstructionOrYield();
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
