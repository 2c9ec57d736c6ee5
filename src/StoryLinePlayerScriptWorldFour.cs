/*
 * Plays one character's part in a scripted cutscene run by OpeningSceneWorldFour. Each Instruction
 * sets an animator trigger, a direction, the current action and an optional sprite flip, and
 * FixedUpdate writes the resulting movement into the Rigidbody2D every physics step. Besides the
 * timer started by a nonzero animationLength, Update can advance the controller a single time,
 * when a moving Shaman has crossed into the screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class StoryLinePlayerScriptWorldFour : MonoBehaviour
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
    /// Set once the Shaman has crossed the screen threshold and never cleared, so the entry check
    /// and its controller call happen only once per object.
    /// </summary>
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
        }else if (currentAction.Equals("move") && currentResouce.Equals("Shaman") && !shamanMovedOnScreen)
        {
            movement = new Vector2(speed.x * direction.x, speed.y * direction.y);
            // The comparison is in screen pixels. With a 1920-pixel-wide screen the threshold is
            // 1632, so a Shaman at x 1700 keeps walking and one at x 1600 stops and starts the
            // next instruction.
            Vector2 screenPos = Camera.main.WorldToScreenPoint(rb2d.position);
            if (Screen.width * 0.85 > screenPos.x){
                shamanMovedOnScreen = true;
                speed = new Vector2(0, 0);
                movement = new Vector2(0, 0);
                OpeningSceneWorldFour.instance.startNextInstructionOrYield();
            }

        } else if (currentAction.Equals("move") && currentResouce.Equals("Shaman"))
        {
            // From the frame after that stop, while the action is still "move", movement is fixed
            // at (-1, 0). Speed 120 only scales the next instruction, so direction left then gives
            // (-120, 0).
            speed = new Vector2(120, 0);
            movement = new Vector2(-1, 0);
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
        OpeningSceneWorldFour.instance.startNextInstructionOrYield();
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
