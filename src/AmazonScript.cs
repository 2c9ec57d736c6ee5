/*
 * Drives one enemy that runs along its direction, pauses every idleRate seconds to play a
 * two-second shooting animation, and dies once opposing shots use up its hit points. Update
 * chooses the velocity and FixedUpdate applies it to the Rigidbody2D, so the two share the
 * movement field. isShooting is set only by the coroutine, and while it is true Update uses the
 * zero idle vector, which holds the enemy still.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections.Generic;

public class AmazonScript : EnemyClass {
    private const string STATE_RUN = "Run";
    private const string STATE_SHOOT = "Shoot";
    private const string STATE_DIE = "Die";

    private Animator anim;
    private Vector2 movement;
    private bool isShooting;
    public float idleRate = 4f;

    //Enemy specific variables
    public Vector2 speed = new Vector2(0, 0);
    public Vector2 direction = new Vector2(-1,0);

    private Vector2 idleDirection = new Vector2(0,0);

    private Vector2 scenePoint;

    public override void Start()
    {
        base.Start();

        anim = GetComponent<Animator>();
        anim.SetTrigger(STATE_RUN);
        timeSinceLastIdled = 0;
    }

    IEnumerator stopAndShoot() {
        isShooting = true;
        anim.SetTrigger(STATE_SHOOT);
        yield return new WaitForSeconds(2);
        isShooting = false;
        anim.SetTrigger(STATE_RUN);
    }
    float timeSinceLastIdled;

    public override void Update() {
        base.Update ();

        timeSinceLastIdled += Time.deltaTime;

        // The screen point is sampled only on idle ticks, so this check uses a position up to
        // idleRate seconds old. Before the first tick the point is (0,0), so the check passes. On
        // a 1080-pixel-wide screen the enemy is destroyed once a sample reaches x 1030.
        if(scenePoint.x < (Screen.width-50)) {
            if(timeSinceLastIdled >= idleRate) {
                timeSinceLastIdled = 0;

                scenePoint = Camera.main.WorldToScreenPoint(rb2d.position);  

                if(!isShooting) {
                    StartCoroutine(stopAndShoot());
                }
            }
        }
        else {
            Destroy(gameObject);
        }
        if (isShooting) {
            movement = new Vector2(speed.x * idleDirection.x, speed.y * idleDirection.y);
        }
        else {
            movement = new Vector2(speed.x * direction.x, speed.y * direction.y);
        }
     }

    void FixedUpdate()
    {
        if(rb2d == null)
        {
            rb2d = GetComponent<Rigidbody2D>();
        }      
            
        rb2d.velocity = movement;
    }

    void OnTriggerEnter2D(Collider2D otherCollider) //enemy trigger enter
    {
        ShotScript shot = otherCollider.gameObject.GetComponent<ShotScript>();
        if(shot != null)
        {
            // Only shots from the opposite side hurt, so a shot whose isEnemyShot matches isEnemy
            // passes through untouched.
            if(shot.isEnemyShot != isEnemy)
            {
                decreaseLife();
                Destroy(shot.gameObject);
                if(hp<=0) {
                    anim.SetTrigger(STATE_DIE);
                    // The one-second delay lets the Die trigger play before the object is removed.
                    Destroy(gameObject, 1f);
                }
            }
        }
    }
}
