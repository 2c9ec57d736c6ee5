/*
 * Plays one character's part in a scripted cutscene run by OpeningSceneWorldTwo. Each Instruction
 * sets an animator trigger, a direction, the current action and an optional sprite flip, and
 * FixedUpdate writes the resulting movement into the Rigidbody2D every physics step. The
 * controller continues after a nonzero animationLength elapses, or once when a moving Tree has
 * entered the screen. Start must run before the first instruction, as anim is only fetched there.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.SceneManagement;

public class StoryLinePlayerScriptWorldTwo : MonoBehaviour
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
    /// Becomes true once the Tree passes the screen threshold and is never cleared, so that stop
    /// and its controller call occur a single time.
    /// </summary>
    private bool treeMovedOnScreen = false;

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
        } else if (currentAction.Equals("move") && currentResouce.Equals("Tree") && !treeMovedOnScreen)
        {
            movement = new Vector2(speed.x * direction.x, speed.y * direction.y);
            // The position is compared in screen pixels. With a 1920-pixel-wide screen the
            // threshold is 1632, so the Tree keeps moving at x 1700 and stops at x 1600, starting
            // the next instruction.
            Vector2 screenPos = Camera.main.WorldToScreenPoint(rb2d.position);
            if (Screen.width * 0.85 > screenPos.x){
                treeMovedOnScreen = true;
                speed = new Vector2(0, 0);
                movement = new Vector2(0, 0);
                OpeningSceneWorldTwo.instance.startNextInstructionOrYield();
            }
            
        } else if (currentAction.Equals("Stop") && currentResouce.Equals("Tree"))
        {
            // Zeroing speed as well means a later left or right instruction also computes (0, 0)
            // until Update sets a new speed, such as 8 for Dragon.
            speed = new Vector2(0, 0);
            movement = new Vector2(0, 0);
        }
    }

    public void createAnimFromInstruction(Instruction instruction) {
        currentResouce = instruction.resource;
        currentAction = instruction.action;
        anim.SetTrigger(instruction.anim);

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

        // UnFlip is tested first because it contains Flip as well.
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
        yield return new WaitForSeconds(timeToWait);
        OpeningSceneWorldTwo.instance.startNextInstructionOrYield();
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
