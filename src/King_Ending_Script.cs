/*
 * Plays an ending scene: the king walks left at speed 5 until it reaches mid-screen, pauses scared
 * for one second, then walks right and, once past the right edge, calls displayDragonWonMenu and
 * removes itself. Update reads the screen position and switches phases, a coroutine handles the
 * pause, and FixedUpdate turns isPaused and isMovingForward into a velocity.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class King_Ending_Script : MonoBehaviour
{
    public AudioClip kingScared;
    private AudioSource audioSource;

    private Vector2 speedForward = new Vector2(-5,0), scenePoint, speedBackward = new Vector2(5, 0);
    private const string STATE_SCARED = "scare";
    private bool isPaused, isMovingForward = true, hasPlayedSound;
    private Rigidbody2D rb2d;
    private Animator anim;
    private Dragon dragon;

    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
        rb2d = GetComponent<Rigidbody2D>();
        audioSource = GetComponent<AudioSource>();
        //Keep track of dragon data
        dragon = GameObject.Find("Dragon").GetComponent<Dragon>();
        scenePoint = Camera.main.WorldToScreenPoint(rb2d.position);
    }

    // Update is called once per frame
    void Update()
    {
        scenePoint = Camera.main.WorldToScreenPoint(rb2d.position);
        if(isMovingForward && scenePoint.x < Screen.width/2)
        {
            StartCoroutine(scaredMotion());
        }
        else if (!isMovingForward && scenePoint.x > Screen.width)
        {
            //Done!
            GameControl.instance.displayDragonWonMenu();
            Destroy(this.gameObject);
        }
    }

    private IEnumerator scaredMotion()
    {
        //Stop moving a bit, show we are scarted, then move right more
        if (hasPlayedSound == false)
        {
            // The flag keeps the scared clip to a single play even if the coroutine runs more than
            // once.
            hasPlayedSound = true;
            audioSource.PlayOneShot(kingScared, GameManager.instance.getSoundLevel());
        }
        anim.SetTrigger(STATE_SCARED);
        isPaused = true;
        yield return new WaitForSeconds(1);
        isPaused = false;
        isMovingForward = false;
    }

    void FixedUpdate()
    {
        if (rb2d == null)
        {
            rb2d = GetComponent<Rigidbody2D>();
        }


        if(isPaused)
        {
            rb2d.velocity = new Vector2(0,0);
        }
        else if(isMovingForward)
        {
            rb2d.velocity = speedForward;
        }
        else 
        {
            rb2d.velocity = speedBackward;
            // Unblocks the dragon on every physics step of the walk back.
            dragon.setBlocked(false);
        }
    }
}
