/*
 * Runs a boss that enters from the right, stops to talk for a fixed time, then repeats an ice
 * spear attack cycle until its health runs out. Update picks the movement and FixedUpdate applies
 * it to the rigidbody. The talk coroutine started in Start hands over to throwSomeBats, which
 * starts a new copy of itself at the end of each cycle. A shot counts only after the talk, outside
 * the attack phase and while the boss is on screen. On death the collider is removed and the
 * dragon-won menu follows three seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WizardBoss : EnemyClass
{
    public SpriteRenderer bossDamageSprite;
    public AudioClip shootClip;
    public AudioClip dieClip;
    public AudioClip hitClip;
    private AudioSource audioSource;
    private Vector2 speed = new Vector2(5, 0);
    private Vector2 movement;
    private Vector2 direction = new Vector2(-1, 0);
    private Vector2 scenePoint;
    private BoxCollider2D boxCollider;
    private Animator anim;
    private const string STATE_DIE = "Die";
    private const string STATE_IDLE = "Idle";
    private const string STATE_TALK = "Talk";
    private const string STATE_ATTACK = "Attack";
    private const string STATE_HIT = "Hit";
    private bool wizardMovedOnScreen;
    private float heightOfScreen;
    private float widthOfScreen;
    private bool isEnemyAttacking;
    private float talkTime = 18f;
    private bool isEnemyTalking = true;
    private bool isDead;

    void Start()
    {
        anim = GetComponent<Animator>();
        rb2d = GetComponent<Rigidbody2D>();
        audioSource = GetComponent<AudioSource>();
        boxCollider = GetComponent<BoxCollider2D>();
        heightOfScreen = Camera.main.orthographicSize;
        // Full visible width in world units, twice the half-height scaled by the screen aspect;
        // spears spawn at 30% of it.
        widthOfScreen = heightOfScreen * 2 * Screen.width / Screen.height;
        // Talk time counts from Start, so it includes the time spent walking in.
        StartCoroutine(waitUntilDoneTalking());
    }

    void Update()
    {
        if (!wizardMovedOnScreen)
        {
            // Until arrival, movement is (-5, 0); once the boss's screen x drops below 87% of the
            // width, speed and movement are zeroed for good.
            movement = new Vector2(speed.x * direction.x, speed.y * direction.y);
            Vector2 currentPos = Camera.main.WorldToScreenPoint(rb2d.position);
            if ((Screen.width * 0.87) > currentPos.x)
            {
                wizardMovedOnScreen = true;
                speed = new Vector2(0, 0);
                movement = new Vector2(0, 0);
                anim.SetTrigger(STATE_TALK);
            }
        }
        else
        {
            speed = new Vector2(0, 0);
            movement = new Vector2(0, 0);
        }
    }

    IEnumerator waitUntilDoneTalking()
    {
        yield return new WaitForSeconds(talkTime);
        isEnemyTalking = false;
        anim.SetTrigger(STATE_IDLE);
        StartCoroutine(throwSomeBats());
    }

    IEnumerator throwSomeBats()
    {
        if (isDead)
            yield break;

        // Below 8 hp both volley waits shrink to 1.4 seconds while the rest stays at 3, so a cycle
        // drops from 7 seconds to 5.8.
        float timing = 2f;
        if (hp < 8)
            timing = 1.4f;

        // Shots are ignored while this is true, which covers both volleys and the wait between
        // them.
        isEnemyAttacking = true;
        anim.SetTrigger(STATE_ATTACK);
        shootSomeSpears();
        yield return new WaitForSeconds(timing);
        shootSomeSpears();
        yield return new WaitForSeconds(timing);
        anim.SetTrigger(STATE_IDLE);
        isEnemyAttacking = false;
        yield return new WaitForSeconds(3);
        StartCoroutine(throwSomeBats());
    }

    /// <summary>
    /// Fetches the rigidbody again if it is missing, then applies the movement chosen in Update.
    /// </summary>
    void FixedUpdate()
    {
        if (rb2d == null)
        {
            rb2d = GetComponent<Rigidbody2D>();
        }
        rb2d.velocity = movement;
    }

    private void shootSomeSpears()
    {
        // Skipped while the game is paused or the boss is dead, so a cycle already under way
        // spawns nothing.
        if (!GameControl.instance.isGameRunning() || isDead)
            return;

        if (null != shootClip)
        {
            audioSource.PlayOneShot(shootClip, GameManager.instance.getSoundLevel());
        }

        // Each call throws two spears, plus a third once hp is below 12, so each cycle throws four
        // or six.
        var spear = Instantiate(Resources.Load("WizardIceSpear") as GameObject);
        spear.transform.position = new Vector2(widthOfScreen * 0.3f
                , Random.Range(heightOfScreen * 0.75f * -1, heightOfScreen * 0.4f));
        // Unity calls Start on a new object after Instantiate returns, so these forces are in
        // place before the spear's own Start runs.
        spear.GetComponent<IceSpearScript>().leftForce = 500;
        spear.GetComponent<IceSpearScript>().upForce = 400;
        // The spear is marked as an enemy shot, and its box collider is made solid rather than a
        // trigger.
        spear.GetComponent<ShotScript>().isEnemyShot = true;
        spear.GetComponent<BoxCollider2D>().isTrigger = false;


        var secondSpear = Instantiate(Resources.Load("WizardIceSpear") as GameObject);
        secondSpear.transform.position = new Vector2(widthOfScreen * 0.3f
                , Random.Range(heightOfScreen * 0.75f * -1, heightOfScreen * 0.4f));
        // Each spear gets its own force pair: 500/400, 350/455, and 700/375 for the third.
        secondSpear.GetComponent<IceSpearScript>().leftForce = 350;
        secondSpear.GetComponent<IceSpearScript>().upForce = 455;
        secondSpear.GetComponent<ShotScript>().isEnemyShot = true;
        secondSpear.GetComponent<BoxCollider2D>().isTrigger = false;

        // The third spear appears once hp drops below 12, which is earlier than the faster timing
        // at hp below 8.
        if (hp < 12)
        {
            var thirdSpear = Instantiate(Resources.Load("WizardIceSpear") as GameObject);
            thirdSpear.transform.position = new Vector2(widthOfScreen * 0.3f
                    , Random.Range(heightOfScreen * 0.75f * -1, heightOfScreen * 0.4f));
            thirdSpear.GetComponent<IceSpearScript>().leftForce = 700;
            thirdSpear.GetComponent<IceSpearScript>().upForce = 375;
            thirdSpear.GetComponent<ShotScript>().isEnemyShot = true;
            thirdSpear.GetComponent<BoxCollider2D>().isTrigger = false;
        }
    }

    void OnTriggerEnter2D(Collider2D otherCollider)
    {
        ShotScript shot = otherCollider.gameObject.GetComponent<ShotScript>();
        if (shot != null && !isEnemyAttacking && !isEnemyTalking)
        {
            scenePoint = Camera.main.WorldToScreenPoint(rb2d.position);
            // A hit counts only while the boss is left of the right screen edge; a shot that is
            // ignored here is not destroyed.
            if (scenePoint.x < Screen.width)
            {
                decreaseLife(shot.damage);
                Destroy(shot.gameObject);
                if (hp <= 0)
                {
                    anim.SetTrigger(STATE_DIE);
                    // Removing the collider keeps later shots from hitting the fallen boss.
                    Destroy(boxCollider);

                    ////play death sound effect
                    if (null != dieClip)
                    {
                        audioSource.PlayOneShot(dieClip, GameManager.instance.getSoundLevel());
                    }
                    ////score distributed in game control class
                    StartCoroutine(dragonWonMenu());
                }
                else
                {
                    anim.SetTrigger(STATE_HIT);
                    // Each hit that does not kill is worth 50 points.
                    GameControl.instance.increaseScore(50, false);
                    ////play hit sound effect
                    if (null != hitClip)
                    {
                        audioSource.PlayOneShot(hitClip, GameManager.instance.getSoundLevel());
                    }
                }
            }
        }
    }

    IEnumerator dragonWonMenu()
    {
        // Setting isDead right away stops the next attack cycle and further spears, and the guard
        // shows the menu only once.
        if (!isDead)
        {
            isDead = true;
            yield return new WaitForSeconds(3);
            GameControl.instance.displayDragonWonMenu();
        }
    }
}
