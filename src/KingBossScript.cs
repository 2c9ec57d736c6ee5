/*
 * Runs a boss that moves right until its screen x passes 87% of the width, lands there, and after
 * a timed speech cycles through summoning wizards and spear knights until shots bring hp to zero.
 * Update sets the wanted velocity in movement and FixedUpdate applies it, while two chained
 * coroutines run the speech delay and the attack loop. The flags isEnemyTalking, isEnemyAttacking
 * and isDead decide whether a shot counts, and the box collider is switched on only in the windows
 * where hits are wanted.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class KingBossScript : EnemyClass
{
    public SpriteRenderer bossDamageSprite;
    public AudioClip shootClip, dieClip, hitClip, hitFloor;
    private AudioSource audioSource;

    private Vector2 movement, scenePoint, speed = new Vector2(5, 0), direction = new Vector2(1, 0);
    private BoxCollider2D boxCollider;
    private Animator anim;
    private const string STATE_DIE = "Die", STATE_IDLE = "Idle", STATE_TALK = "Talk", STATE_ATTACK = "Attack",
        STATE_HIT = "Hit", STATE_FALL = "Fall", STATE_COMMAND = "Command";
    private bool kingMovedOnScreen, isEnemyAttacking, isDead;
    private float heightOfScreen, widthOfScreen, talkTime = 23;
    private bool isEnemyTalking = true;

    void Start()
    {
        anim = GetComponent<Animator>();
        rb2d = GetComponent<Rigidbody2D>();
        audioSource = GetComponent<AudioSource>();
        boxCollider = GetComponent<BoxCollider2D>();
        // Stays off until the landing in Update turns it on.
        boxCollider.enabled = false;
        hitFloor = Resources.Load("Sounds/body_hits_floor") as AudioClip;
        //Calculate the sprite position in the field in aceptance area
        heightOfScreen = Camera.main.orthographicSize;
        // heightOfScreen is the orthographic half-height, so this is the full visible width:
        // half-height 5 at 1920x1080 gives 5*2*1920/1080, about 17.8 world units.
        widthOfScreen = heightOfScreen * 2 * Screen.width / Screen.height;
        StartCoroutine(waitUntilDoneTalking());
    }

    // Update is called once per frame
    void Update()
    {
        if (!kingMovedOnScreen)
        {
            movement = new Vector2(
            speed.x * direction.x,
            speed.y * direction.y);
            //Get boss position
            scenePoint = Camera.main.WorldToScreenPoint(rb2d.position);
            // Checked every frame until it passes; after that the else branch keeps the boss
            // still.
            if (Screen.width * 0.87 < scenePoint.x)
            {
                kingMovedOnScreen = true; //Don't trigger this if ever again
                speed = new Vector2(0, 0); 
                movement = new Vector2(0, 0); //Prevent move
                anim.SetTrigger(STATE_FALL);
                boxCollider.enabled = true;
                audioSource.PlayOneShot(hitFloor, GameManager.instance.getSoundLevel());
            }
        }
        else
        {
            speed = new Vector2(0, 0);
            movement = new Vector2(0, 0);
        }

    }


    private IEnumerator waitUntilDoneTalking()
    {
        yield return new WaitForSeconds(talkTime);
        isEnemyTalking = false;
        anim.SetTrigger(STATE_IDLE);
        StartCoroutine(throwSomeBats());
    }
    private IEnumerator throwSomeBats()
    {
        // isDead is read only when a cycle begins; the spawn methods check it again, so a cycle
        // already running stops summoning after death.
        if (isDead == false)
        {
            // Each cycle waits timing four times plus 1.9 s and 1.5 s, which is 15.4 s at full
            // health and 13.4 s once hp is under 7.
            float timing = 3; //Thiss gets quicker as the boss is damaged
            if (hp < 7)
            {
                timing = 2.5f;
            }
            // While attacking, OnTriggerEnter2D ignores hits and the collider is off.
            isEnemyAttacking = true;
            boxCollider.enabled = false;
            anim.SetTrigger(STATE_COMMAND);
            shootTheWizard();
            yield return new WaitForSeconds(timing);
            shootTheWizard();
            yield return new WaitForSeconds(timing);
            anim.SetTrigger(STATE_IDLE);
            isEnemyAttacking = false;
            // The one window in each cycle where the boss can be hit.
            boxCollider.enabled = true;
            yield return new WaitForSeconds(timing);
            boxCollider.enabled = false;
            shootSomeKnights();
            yield return new WaitForSeconds(1.9f);
            shootSomeKnights();
            yield return new WaitForSeconds(timing + 1.5f);
            //Restart attack
            StartCoroutine(throwSomeBats());
        }
    }
    private void FixedUpdate()
    {
        if (rb2d == null)
        {
            rb2d = GetComponent<Rigidbody2D>();
        }
        rb2d.velocity = movement;
    }

    private void shootTheWizard()
    {
        if (GameControl.instance.isGameRunning() && isDead == false)
        {

            if (null != shootClip)
            {
                audioSource.PlayOneShot(shootClip, GameManager.instance.getSoundLevel());
            }
            //Spawn a wizard at a random height
            GameObject wizard = Instantiate(Resources.Load("WizardEndingBoss") as GameObject);
            // x is 30% of the visible width; y is a float range with both ends included, from 75%
            // of the half-height below center to 40% above, so half-height 5 gives -3.75 to 2.
            wizard.transform.position = new Vector2(widthOfScreen * 0.3f, Random.Range(heightOfScreen * 0.75f * -1, heightOfScreen * 0.4f)); //Center U upper right corner
        }
    }

    private void shootSomeKnights()
    {
        if (GameControl.instance.isGameRunning() && isDead == false)
        {

            if (null != shootClip)
            {
                audioSource.PlayOneShot(shootClip, GameManager.instance.getSoundLevel());
            }
            //Spawn a spear knight on the ground
            GameObject knights = Instantiate(Resources.Load("KnightSpear") as GameObject);
            // A fixed ground spot at half the visible width and 55% of the half-height below
            // center; the knight is set to shoot and given 2 hp.
            knights.transform.position = new Vector2(widthOfScreen * 0.5f, heightOfScreen * 0.55f * -1);
            knights.GetComponent<GeneralEnemyScript>().doesEnemyShoot = true;
            knights.GetComponent<GeneralEnemyScript>().hp = 2;
        }
    }

    void OnTriggerEnter2D(Collider2D otherCollider)
    {
        //Reduce our hp when shot, when low enough the boss dies
        ShotScript shot = otherCollider.gameObject.GetComponent<ShotScript>();
        if (shot != null && isEnemyAttacking == false && isEnemyTalking == false)
        {
            scenePoint = Camera.main.WorldToScreenPoint(rb2d.position);
            // Hits only count once the boss's screen x is left of the right edge.
            if (scenePoint.x < Screen.width)
            {
                decreaseLife(shot.damage); //Keep track of damage dealt
                //Bullet hit boss, destroy bullet
                Destroy(shot.gameObject);

                if (hp <= 0)
                {
                    //Bullet connected and we died
                    anim.SetTrigger(STATE_DIE);
                    if (null != dieClip)
                    {
                        audioSource.PlayOneShot(dieClip, GameManager.instance.getSoundLevel());
                    }
                    // The isDead guard in the coroutine keeps further hits from scheduling the
                    // menu again.
                    StartCoroutine(dragonWonMenu());
                }
                else
                {
                    anim.SetTrigger(STATE_HIT);
                    // The killing hit gives no score; only hits the boss survives add 50.
                    GameControl.instance.increaseScore(50, false);
                    if (null != hitClip)
                    {
                        audioSource.PlayOneShot(hitClip, GameManager.instance.getSoundLevel());
                    }
                }
            }
        }

    }

    private IEnumerator dragonWonMenu()
    {
        if(isDead == false)
        {
            // Set before the wait so the attack loop and the spawners stop at once.
            isDead = true;
            yield return new WaitForSeconds(3);
            GameControl.instance.displayDragonWonMenu();
        }

    }
}
