/*
 * Controls the player's dragon. A tap flaps it upward and, depending on the level, also fires the
 * weapon. Collisions with enemies, shots, items and the end marker change lives or end the level.
 * Start reads the current level id from GameManager to set the firing rules. FixedUpdate carries
 * the dragon rightward at a fixed velocity until setBlocked pins its x, and after that only
 * gravity and flap forces move it. isFlying and isDragonWalking switch between the flying and
 * walking animations on landing and on the next tap.
 */
using UnityEngine;

public class Dragon : MonoBehaviour
{
    public float upForce = 200f; //Upward force of the "flap"

    private Rigidbody2D rb2d;

    private bool isFlying = true;
    private bool isDead;
    private bool isBlocked;
    private bool isDragonWalking;
    private bool canFireFire = true;
    private bool shootOneOfThree;
    private bool isInvincible;
    private bool initialMoveIntoScreen = true;

    public AudioClip dragonWhoosh;
    public AudioClip fireball;
    public AudioClip dragonHit;
    private AudioClip dragonFlap;

    private static string STATE_HIT = "DragonHit";
    private static string STATE_FLAP = "DragonFlap";
    private static string STATE_WALK = "DragonWalk";
    private static string STATE_ATTACK = "DragonAttack";
    private static string STATE_INVINCIBLE = "DragonInvincible";

    public static string LARGE_FIREBALL = "Fireball 1";
    public static string TRIFECTA_FIREBALL = "FireballFolder/FireballUpwards";
    public static string NORMAL_FIREBALL = "Fireball";
    public static string ICE_SPEAR_SPECIAL = "WizardIceSpear";
    public static string INVINCIBLE = "Invince";


    private Animator anim;
    private AudioSource source;
    private Vector2 movement = new Vector2(6, 0);

    public GameObject shieldObject;

    private WeaponScript weapon;

    int levelNumber;
    int fireModCount;

    void Start()
    {
        rb2d = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
        source =  GetComponent<AudioSource>();
        weapon = GetComponent<WeaponScript>();
        dragonFlap = Resources.Load("Sounds/dragon_whoosh") as AudioClip;

        // Enable multi touch
        Input.multiTouchEnabled = true;

        // The level id has the form "world-level". For example, "1-3" gives world 1, level 3,
        // which sets shootOneOfThree and clears canFireFire, so only every third tap fires. Levels
        // 1-1, 1-2 and 4-7 never fire, and every other level fires on each tap. A part that is not
        // a number makes int.Parse throw.
        string[] levelSplit = GameManager.instance.getCurrentLevel().Split(new char[] {'-'});
        levelNumber = int.Parse(levelSplit[1]);

        if ((int.Parse(levelSplit[0]) == 1 && (levelNumber == 1 || levelNumber == 2)) ||
            GameManager.instance.getCurrentLevel ().Equals("4-7")) {
            canFireFire = false;
        }
        else if (int.Parse(levelSplit[0]) == 1) {
            if (levelNumber == 3 || levelNumber == 4) {
                shootOneOfThree = true;
                canFireFire = false;
            }
        }
    }

    void Update()
    {
        if(!isDead && GameControl.instance.isGameRunning()
            && Input.GetMouseButtonDown(0))
        {
            WeaponScript weapon = GetComponent<WeaponScript>();
            if (weapon != null && !isInvincible) {
                if (canFireFire)
                {
                    if(!anim.GetCurrentAnimatorStateInfo(0).IsName(STATE_ATTACK))
                    {
                        anim.SetTrigger(STATE_ATTACK);
                        weapon.Attack(false);
                        source.PlayOneShot (fireball, GameManager.instance.getSoundLevel());

                    }
                }
                else if(shootOneOfThree && fireModCount % 3 == 0)
                {
                    if(!anim.GetCurrentAnimatorStateInfo(0).IsName(STATE_ATTACK))
                    {
                        anim.SetTrigger(STATE_ATTACK);
                        weapon.Attack(false);
                        source.PlayOneShot (fireball, GameManager.instance.getSoundLevel());
                    }
                }
                else{
                    source.PlayOneShot(dragonWhoosh, GameManager.instance.getSoundLevel());
                    if(!isFlying){
                        anim.SetTrigger(STATE_FLAP);
                    }
                    GameControl.instance.increaseScore(50, false);
                }
                // The counter advances on every tap that reaches this block. With shootOneOfThree,
                // counts 0, 3 and 6 fire, and the other taps whoosh and add 50 points. A firing
                // turn that lands during the attack animation does nothing but still uses up the
                // turn.
                fireModCount++;
            }
            // Zeroing velocity before the impulse makes each flap rise the same height however
            // fast the dragon was falling. This also runs while invincible, when the weapon block
            // above is skipped.
            rb2d.velocity = Vector2.zero;
            rb2d.AddForce(new Vector2(0, upForce));
            if(!isFlying) {
                isDragonWalking = false;
                isFlying = true;
            }

        }

        if(GameControl.instance.isGamePaused() && !initialMoveIntoScreen && GameControl.instance.getIsCountDownComplete()){
            anim.enabled = false;
        }else{
            anim.enabled = true;
        }

        if(initialMoveIntoScreen || !GameControl.instance.getIsCountDownComplete()) {
            Vector2 scenePoint;
            scenePoint = Camera.main.WorldToScreenPoint(rb2d.position);  

            // Once the dragon passes 15% of the screen width (288 pixels on a 1920-wide screen),
            // gravity switches on and setBlocked holds its x, which ends the constant-speed entry.
            if((Screen.width * .15) < scenePoint.x) {
                rb2d.gravityScale = 1.5f;
                setBlocked(true);
                initialMoveIntoScreen = false;
            }
        }
    }
    
    public void setBlocked(bool blocked)
    {
        isBlocked = blocked;
        
        if (blocked == false)
        {
            // The constraints are bit flags, so the complement leaves X free while freezing Y and
            // rotation.
            rb2d.constraints = ~RigidbodyConstraints2D.FreezePositionX;
        }
        else
        {
            rb2d.constraints = RigidbodyConstraints2D.FreezePositionX;
            // This assignment replaces the one before it. Its complement leaves X and rotation
            // frozen and Y free, so the dragon moves only vertically.
            rb2d.constraints = ~RigidbodyConstraints2D.FreezePositionY;
        }
    }

    void FixedUpdate()
    {
        if(rb2d == null)
        {
            rb2d = GetComponent<Rigidbody2D>();
        }
        
        if(!isBlocked)
            rb2d.velocity = movement;
    }

    void OnCollisionEnter2D(Collision2D col) {
        GeneralEnemyScript enemy  = col.gameObject.GetComponent<GeneralEnemyScript>();
        ShotScript shot = col.gameObject.GetComponent<ShotScript>();
        ItemScript item = col.gameObject.GetComponent<ItemScript>();
        EndCollider endCollider = col.gameObject.GetComponent<EndCollider>();

        // Only the first matching component, in this order, is handled. A dead enemy carrying a
        // health item grants a life, and a live enemy costs a life unless the dragon is
        // invincible. The enemy object is destroyed in every case.
        if(enemy) {

            if(enemy.isHealthItemOnceDead && enemy.isEnemyDead()){
                GameControl.instance.increaseLife();
            }
            else if(!enemy.isEnemyDead()){
                if (!isInvincible) {
                    source.PlayOneShot (dragonHit, GameManager.instance.getSoundLevel());
                    GameControl.instance.decreaseLife();
                }
            }
            Destroy(col.gameObject);
        }
        else if (shot) {
            if (!isInvincible) {
                source.PlayOneShot (dragonHit, GameManager.instance.getSoundLevel());
                GameControl.instance.decreaseLife();
            }
            Destroy(col.gameObject);
        }
        else if (item) {
            item.destroyBoxCollider();
        }
        else if (endCollider) {
            GameControl.instance.displayDragonWonMenu();
        }
        else if (isFlying && !isDragonWalking && !isInvincible) {
            isFlying = false;
            isDragonWalking = true;
            anim.SetTrigger(STATE_WALK);
        }
    }

    public void changeWeapon(string weaponString) {
        weapon.changeShotPrefab(weaponString);
    }

    public void setInvincible(bool invincible) {
        if (invincible) {
            anim.SetTrigger(STATE_INVINCIBLE);
        } else if (isFlying) {
            anim.SetTrigger(STATE_FLAP);
        } else {
            anim.SetTrigger(STATE_WALK);
        }

        if (null != shieldObject) { 
            shieldObject.SetActive(invincible);
        }
        isInvincible = invincible;
    }
}
