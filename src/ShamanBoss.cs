/*
 * Runs a boss that slides in from the right, stops and talks, then repeats an attack cycle until
 * its health runs out. Update picks the movement and FixedUpdate writes it to the rigidbody. Start
 * launches the talk timer, which hands over to throwSomeBats, and throwSomeBats starts a new copy
 * of itself after each cycle. Shots hurt the boss only after the talk and outside the attack
 * phase. A fatal hit removes its collider and shows the dragon-won menu three seconds later, and
 * isDead then stops the attack loop and the spawn methods.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShamanBoss : EnemyClass
{
    public SpriteRenderer bossDamageSprite;
    public AudioClip shootClip;
    public AudioClip dieClip;
    public AudioClip hitClip;
    private AudioSource audioSource;
    /// <summary>
    /// Multiplied by direction component by component, so the boss moves at -5 along x until it
    /// stops.
    /// </summary>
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
    private bool shamanMovedOnScreen;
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
        // orthographicSize is half the visible height in world units, so this is the full visible
        // width; e.g. size 5 on a 1920 by 1080 screen gives 5 * 2 * 1920 / 1080, about 17.8. The
        // float comes first, so the division is not an integer one.
        widthOfScreen = heightOfScreen * 2 * Screen.width / Screen.height;
        // The talk timer starts here, not on arrival, so the 18 seconds include the walk in.
        StartCoroutine(waitUntilDoneTalking());
    }

    void Update()
    {
        if (!shamanMovedOnScreen)
        {
            movement = new Vector2(speed.x * direction.x, speed.y * direction.y);
            Vector2 currentPos = Camera.main.WorldToScreenPoint(rb2d.position);
            // The boss stops once its screen x drops below 87% of the screen width, e.g. below
            // about 1670 pixels on a 1920 wide screen.
            if ((Screen.width * 0.87) > currentPos.x)
            {
                shamanMovedOnScreen = true;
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

        // Below 7 hp each of the four waits is shortened, so a full cycle drops from 8 seconds to
        // 6.4.
        float timing = 2f;
        if (hp < 7)
            timing = 1.6f;

        // While this is true, OnTriggerEnter2D ignores shots, so the boss takes no damage during
        // either ghost volley or the wait between them.
        isEnemyAttacking = true;
        anim.SetTrigger(STATE_ATTACK);
        shootSomeGhosts();
        yield return new WaitForSeconds(timing);
        shootSomeGhosts();
        yield return new WaitForSeconds(timing);
        anim.SetTrigger(STATE_IDLE);
        isEnemyAttacking = false;
        yield return new WaitForSeconds(timing);
        shootSomeGoblins();
        yield return new WaitForSeconds(timing);
        StartCoroutine(throwSomeBats());
    }

    void FixedUpdate()
    {
        if (rb2d == null)
        {
            rb2d = GetComponent<Rigidbody2D>();
        }
        rb2d.velocity = movement;
    }

    private void shootSomeGhosts()
    {
        if (!GameControl.instance.isGameRunning() || isDead)
            return;

        if (null != shootClip)
        {
            audioSource.PlayOneShot(shootClip, GameManager.instance.getSoundLevel());
        }

        for (int i = 0; i < 3; i++)
        {
            // The prefab depends on current hp: HulaGhost above 5 hp, GhostTribalStraight at 5 or
            // below.
            var ghost = Instantiate(Resources.Load(hp > 5 ? "HulaGhost" : "GhostTribalStraight") as GameObject);
            // y is random between -0.75 and 0.4 of the half-height, e.g. -3.75 to 2 when
            // orthographicSize is 5.
            ghost.transform.position = new Vector2(widthOfScreen * 0.3f
                    , Random.Range(heightOfScreen * 0.75f * -1, heightOfScreen * 0.4f));
        }
    }

    private void shootSomeGoblins()
    {
        if (!GameControl.instance.isGameRunning() || isDead)
            return;

        //one goblin
        var goblin = Instantiate(Resources.Load("Goblin") as GameObject);
        goblin.transform.position = new Vector2(widthOfScreen * 0.3f
                    , heightOfScreen * 0.65f * -1);
        // This goblin is set to shoot and given 2 hp, while the Tucan object below keeps its
        // prefab values.
        goblin.GetComponent<GeneralEnemyScript>().doesEnemyShoot = true;
        goblin.GetComponent<GeneralEnemyScript>().hp = 2;
        

        //one tucan
        var tucan = Instantiate(Resources.Load("Tucan") as GameObject);
        tucan.transform.position = new Vector2(widthOfScreen
                    , heightOfScreen * 0.65f);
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
        // Setting isDead right away stops the spawn methods and the next attack cycle, and the
        // guard shows the menu only once if this coroutine is started again.
        if (!isDead)
        {
            isDead = true;
            yield return new WaitForSeconds(3);
            GameControl.instance.displayDragonWonMenu();
        }
    }
}
