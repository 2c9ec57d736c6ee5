/*
 * Runs a tree boss that slides left at speed 5 until its screen x drops below 88% of the width,
 * then freezes in place, talks for 17 seconds and loops bat attacks until shots bring hp to zero.
 * Update produces the movement that FixedUpdate applies, two chained coroutines handle the speech
 * delay and the attack loop, and OnTriggerEnter2D counts hits only between attacks and after the
 * speech. Damage swaps in burnt sprites, and at zero the tree dies and the won menu follows three
 * seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PineBoss : EnemyClass
{
    public SpriteRenderer bossDamageSprite;
    public AudioClip shootClip, dieClip, hitClip;
    private AudioSource audioSource;

    private Vector2 movement, scenePoint, speed = new Vector2(5, 0), direction = new Vector2(-1, 0);
    private BoxCollider2D boxCollider;
    private Animator anim;
    private const string STATE_DIE = "Die", STATE_IDLE = "Idle", STATE_TALK = "Talk", STATE_ATTACK = "Attack",
        STATE_HIT = "Hit";
    private bool treeMovedOnScreen, isEnemyAttacking, isDead;
    private int enemySwitcher;
    private float heightOfScreen, widthOfScreen, talkTime = 17;
    private bool isEnemyTalking = true;

    void Start()
    {
        anim = GetComponent<Animator>();
        rb2d = GetComponent<Rigidbody2D>();
        audioSource = GetComponent<AudioSource>();
        boxCollider = GetComponent<BoxCollider2D>();
        //Calculate the sprite position in the field in aceptance area
        heightOfScreen = Camera.main.orthographicSize;
        // Full visible width, worked out from the orthographic half-height and the screen aspect
        // ratio.
        widthOfScreen = heightOfScreen * 2 * Screen.width / Screen.height;
        StartCoroutine(waitUntilDoneTalking());
    }

    // Update is called once per frame
    void Update()
    {
        if (!treeMovedOnScreen)
        {
            movement = new Vector2(
            speed.x * direction.x,
            speed.y * direction.y);
            //Get tree position
            scenePoint = Camera.main.WorldToScreenPoint(rb2d.position);
            if (Screen.width * 0.88 > scenePoint.x)
            {
                treeMovedOnScreen = true; //Don't trigger this if ever again
                speed = new Vector2(0, 0); 
                movement = new Vector2(0, 0); //Prevent move
                anim.SetTrigger(STATE_TALK);
                // Locking every axis keeps the stopped tree fixed even though FixedUpdate keeps
                // setting its velocity to zero.
                rb2d.constraints = RigidbodyConstraints2D.FreezeAll; //Fights back upwards bounce
            }
        }
    }


    private IEnumerator waitUntilDoneTalking()
    {
        yield return new WaitForSeconds(talkTime);
        isEnemyTalking = false;
        StartCoroutine(throwSomeBats());
    }
    /// <summary>
    /// Each cycle is two waves 2 s apart, then 5 s idle in which the tree can be hit, about 9 s in
    /// all; isDead is checked only when a cycle starts.
    /// </summary>
    private IEnumerator throwSomeBats()
    {
        if (isDead == false)
        {
            isEnemyAttacking = true;
            anim.SetTrigger(STATE_ATTACK);
            shootSomeBats();
            yield return new WaitForSeconds(2);
            shootSomeBats();
            yield return new WaitForSeconds(2);
            anim.SetTrigger(STATE_IDLE);
            isEnemyAttacking = false;
            yield return new WaitForSeconds(5);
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

    private void shootSomeBats()
    {
        if (GameControl.instance.isGameRunning())
        { 
            //Spawn a number of bats at different screen points
            for (int i = 0; i < (hp > 7 ? 5 : 3); i++)
            {
                // Both tests read the current hp: hp 8 spawns five bats, hp 6 three bats and hp 4
                // three Tucans.
                GameObject bat = Instantiate(Resources.Load(hp > 5 ? "Bat" : "Tucan") as GameObject);
                // x is 30% of the visible width and y ranges from 75% of the half-height below
                // center to 40% above.
                bat.transform.position = new Vector2(widthOfScreen * 0.3f, Random.Range(heightOfScreen * 0.75f * -1, heightOfScreen * 0.4f)); //Center U upper right corner
            }
            enemySwitcher++;
        }
    }

    void OnTriggerEnter2D(Collider2D otherCollider)
    {
        //Reduce our hp when shot, when low enough tree dies
        ShotScript shot = otherCollider.gameObject.GetComponent<ShotScript>();
        // Shots during the speech or an attack are ignored and not destroyed.
        if (shot != null && isEnemyAttacking == false && isEnemyTalking == false)
        {
            scenePoint = Camera.main.WorldToScreenPoint(rb2d.position);
            // Hits only count once the tree's screen x is left of the right edge.
            if (scenePoint.x < Screen.width)
            {
                decreaseLife(shot.damage); //Keep track of damage dealt
                //Bullet hit tree, destroy bullet
                Destroy(shot.gameObject);

                if (hp <= 0)
                {
                    //Bullet connected and we cut down the tree
                    anim.SetTrigger(STATE_DIE);
                    // Removing the collider keeps later shots from hitting the fallen tree.
                    Destroy(boxCollider);
                    if (null != dieClip)
                    {
                        audioSource.PlayOneShot(dieClip, GameManager.instance.getSoundLevel());
                    }
                    StartCoroutine(dragonWonMenu());
                }
                else
                {
                    //Damange our tree with burnt version
                    anim.SetTrigger(STATE_HIT);
                    GameControl.instance.increaseScore(50, false); //Increase score
                    // Damage stages follow the remaining hp: 9 to 12 shows stage 1, 5 to 8 stage 2
                    // and below 5 stage 3, while 13 or more leaves the sprite unchanged.
                    if (hp < 5)
                    {
                        bossDamageSprite.sprite = Resources.Load<Sprite>("other/tree_damage_3");
                    }
                    else if (hp < 9)
                    {
                        bossDamageSprite.sprite = Resources.Load<Sprite>("other/tree_damage_2");
                    }
                    else if (hp < 13)
                    {
                        bossDamageSprite.sprite = Resources.Load<Sprite>("other/tree_damage_1");
                    }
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
            // Set before the wait so repeat hits don't queue the menu twice and the attack loop
            // ends at its next check.
            isDead = true;
            yield return new WaitForSeconds(3);
            GameControl.instance.displayDragonWonMenu();
        }
        
    }

}
