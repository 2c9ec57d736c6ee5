using System.Collections;
using UnityEngine;

/// <summary>
/// Enemy of the schedules and the endless pool: moves by its MoveScript and, by its flags, shoots,
/// stops to shoot, hops and teleports while the game runs; dies once to a shot of the other side.
/// </summary>
public class GeneralEnemyScript : EnemyClass
{
    private const string STATE_SHOOT = "Shoot";
    private const string STATE_DIE = "Die";

    public bool doesEnemyShoot;
    public bool doesEnemyStop;
    public bool doesEnemyHop;
    public bool doesEnemyTeleport;
    public bool isHealthItemOnceDead;
    public float shootRate = 2f;
    public float stopTime = 1f;
    public float hopRate = 2f;
    public float hopForce = 300f;
    public float hopTime = 1f;

    private Animator anim;
    private MoveScript moveScript;
    private WeaponScript weapon;
    private bool isDead;
    private float timeSinceLastShot;
    private float timeSinceLastHop;

    public override void Start()
    {
        base.Start();
        anim = GetComponent<Animator>();
        rb2d = GetComponent<Rigidbody2D>();
        moveScript = GetComponent<MoveScript>();
        weapon = GetComponent<WeaponScript>();
        if (moveScript)
        {
            moveScript.speed = moveScript.speed * GameControl.instance.getEnemySpeedMultiplier();
        }
        if (doesEnemyTeleport)
        {
            GetComponent<TeleportScript>().startTeleporting();
        }
    }

    public override void Update()
    {
        base.Update();
        if (isDead || !GameControl.instance.isGameRunning())
        {
            return;
        }
        timeSinceLastShot += Time.deltaTime;
        timeSinceLastHop += Time.deltaTime;
        if (doesEnemyShoot && timeSinceLastShot >= shootRate)
        {
            timeSinceLastShot = 0;
            StartCoroutine(shoot());
        }
        if (doesEnemyHop && timeSinceLastHop >= hopRate)
        {
            timeSinceLastHop = 0;
            StartCoroutine(hop());
        }
    }

    IEnumerator shoot()
    {
        anim.SetTrigger(STATE_SHOOT);
        weapon.Attack(true);
        // Like AmazonScript, a stopping enemy stands still while it shoots.
        if (doesEnemyStop && moveScript)
        {
            Vector2 direction = moveScript.direction;
            moveScript.direction = new Vector2(0, 0);
            yield return new WaitForSeconds(stopTime);
            moveScript.direction = direction;
        }
    }

    /// <summary>
    /// Gravity brings the enemy back down; its MoveScript takes over again when it lands.
    /// </summary>
    IEnumerator hop()
    {
        moveScript.enabled = false;
        rb2d.gravityScale = 1;
        rb2d.AddForce(new Vector2(0, hopForce));
        yield return new WaitForSeconds(hopTime);
        rb2d.gravityScale = 0;
        moveScript.enabled = !isDead;
    }

    public bool isEnemyDead()
    {
        return isDead;
    }

    void OnTriggerEnter2D(Collider2D otherCollider)
    {
        ShotScript shot = otherCollider.gameObject.GetComponent<ShotScript>();
        // Enemy shots cannot hurt enemies, and a dead enemy takes no more shots.
        if (shot != null && shot.isEnemyShot != isEnemy && !isDead)
        {
            decreaseLife(shot.damage);
            Destroy(shot.gameObject);
            if (hp <= 0)
            {
                isDead = true;
                anim.SetTrigger(STATE_DIE);
                GameControl.instance.increaseScore(100, true);
                if (moveScript)
                {
                    moveScript.enabled = false;
                }
                rb2d.velocity = new Vector2(0, 0);
                // A health item stays where it died for the Dragon to pick up.
                if (!isHealthItemOnceDead)
                {
                    Destroy(gameObject, dieAnimationLength);
                }
            }
        }
    }
}
