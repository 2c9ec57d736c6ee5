/*
 * Runs a boss that wakes once its screen x drops below 80% of the width, talks for 13 seconds,
 * then loops comet attacks through WeaponScript. It is hurt by collisions with CometScipt objects
 * rather than by shots; each such hit lowers hp by one and can raise the number of comets per
 * attack. Once hp is 0, the next comet hit kills it and shows the dragon-won menu four seconds
 * later. Update sets the movement and FixedUpdate writes it to the rigidbody.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Volcanator : EnemyClass
{   
    private Rigidbody2D rb2d;
    private bool hasStopped = false;
    private Vector2 movement;
    private Vector2 scenePoint;
    private Animator anim;
    private WeaponScript weaponScript;
    private bool isDead = false;
    private const string STATE_AWAKE = "Awake";
    private const string STATE_CLOGGED = "Clogged";
    private const string STATE_DIE = "Die";
    private const string STATE_IDLE = "Idle";
    private const string STATE_TALK = "Talk";
    private const string STATE_ATTACK = "Attack";

    /// <summary>
    /// Public, so a value set in the Inspector replaces this zero default; at zero the boss does
    /// not move before it wakes.
    /// </summary>
    public Vector2 speed = new Vector2(0, 0);
    private Vector2 direction = new Vector2(-1, 0);
    public AudioClip shootClip;
    public AudioClip dieClip;
    public AudioClip hitClip;
    private AudioSource audioSource;
    private bool isEnemyAttacking = false;
    private bool enemyMovedOnScreen = false;
    private int offsetOnScreen = 150;
    private int cometsPerAttack = 1;
    private float talkTime = 13;
    private bool isEnemyTalking = true;

    // Use this for initialization
    void Start()
    {
        weaponScript = GetComponent<WeaponScript>();
        anim = GetComponent<Animator>();
        rb2d = GetComponent<Rigidbody2D>();
        audioSource = GetComponent<AudioSource>();
    }

    /// <summary>
    /// Plays the awake animation, waits three seconds, then starts the talk.
    /// </summary>
    IEnumerator wakeUp() {
        anim.SetTrigger(STATE_AWAKE);
        yield return new WaitForSeconds(3);
        StartCoroutine(waitUntilDoneTalking());
    }

    IEnumerator waitUntilDoneTalking()
    {
        anim.SetTrigger(STATE_TALK);
        yield return new WaitForSeconds(talkTime);
        isEnemyTalking = false;
        StartCoroutine(actionShoot());
    }

    IEnumerator actionShoot()
    {
        if (isDead)
            yield break;

        // Each cycle waits 5 seconds, plays the attack, waits 2.15 seconds, then fires
        // cometsPerAttack comets 0.3 seconds apart; with one comet a cycle takes 7.45 seconds.
        yield return new WaitForSeconds(5);
        anim.SetTrigger(STATE_ATTACK);
        yield return new WaitForSeconds(2.15f);
        // The next cycle is started only inside this check, so once isDead is set the loop ends.
        if (!isDead && !isEnemyTalking) { 
        for (int i = 0; i < cometsPerAttack; i++)
        {
            weaponScript.Attack(true);
            if (null != shootClip)
            {
                audioSource.PlayOneShot(shootClip, GameManager.instance.getSoundLevel());
            }
            yield return new WaitForSeconds(0.3f);
            }
            StartCoroutine(actionShoot());
        }
    }

    void Update()
    {
        //figure out if the boss is on the screen yet
        if (!enemyMovedOnScreen)
        {
            movement = new Vector2(speed.x * direction.x, speed.y * direction.y);
            Vector2 currentPos = Camera.main.WorldToScreenPoint(rb2d.position);
            if ((Screen.width * 0.8)  > currentPos.x)
            {
                enemyMovedOnScreen = true;
                speed = new Vector2(0, 0);
                movement = new Vector2(0, 0);
                StartCoroutine(wakeUp());
            }
        }
        else
        {
            speed = new Vector2(0, 0);
            movement = new Vector2(0, 0);
        }
    }

    void OnCollisionEnter2D(Collision2D otherCollider)
    {
        CometScipt comet = otherCollider.gameObject.GetComponent<CometScipt>();
        if (comet != null && !isDead)
        {
            // The comet is removed 1.1 seconds after contact rather than at once.
            Destroy(comet.gameObject, 1.1f);

            // hp is tested before it is lowered, so from 3 hp the boss takes hits down to 2, 1 and
            // 0 and dies on the fourth.
            if (hp <= 0)
            {
                anim.SetTrigger(STATE_DIE);
                if (null != dieClip)
                {
                    audioSource.PlayOneShot(dieClip, GameManager.instance.getSoundLevel());
                }
                // A kill is worth 100 points with the second argument true; a hit is worth 50 with
                // it false.
                GameControl.instance.increaseScore(100, true);
                StartCoroutine(dragonWonMenu());
            } else
            {
                anim.SetTrigger(STATE_CLOGGED);
                hp--;
                if (null != hitClip)
                {
                    audioSource.PlayOneShot(hitClip, GameManager.instance.getSoundLevel());
                }

                // This is checked after the decrement, so each hit that leaves hp at 2 or below
                // adds a comet; from 3 hp, the hits to 2, 1 and 0 raise cometsPerAttack from 1 to
                // 4.
                if (hp < 3)
                {
                    cometsPerAttack++;
                }
                GameControl.instance.increaseScore(50, false);

            }
        }
    }

    void FixedUpdate()
    {
        if (rb2d == null)
        {
            rb2d = GetComponent<Rigidbody2D>();
        }
        rb2d.velocity = movement;
    }


    IEnumerator dragonWonMenu()
    {
        // isDead, set here, also blocks any further comet hits and ends the attack loop.
        if (!isDead)
        {
            isDead = true;
            yield return new WaitForSeconds(4);
            GameControl.instance.displayDragonWonMenu();
        }
    }

}
