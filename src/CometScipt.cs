using UnityEngine;

/// <summary>
/// Rock thrown up and left by one random impulse that explodes on any collision.
/// </summary>
public class CometScipt : MonoBehaviour {
    public Rigidbody2D rb2d;
    private int leftForce, upForce;
    public int leftForceMin = 300;
    public int leftForceMax = 700;

    public int upForceMin = 300;
    public int upForceMax = 500;
    public AudioClip audioClip;
    Animator anim;
    string ANIM_EXPLODE = "Explode";
    AudioSource audioSource;

    // Use this for initialization
    void Start () {
        anim = GetComponent<Animator>();
        rb2d = GetComponent<Rigidbody2D>();
        audioSource = GetComponent<AudioSource>();
        //Speed of rock with bounce
        leftForce = Random.Range(leftForceMin, leftForceMax);
        upForce = Random.Range(upForceMin, upForceMax);

        // Velocity is cleared so only the random push sets the arc.
        rb2d.velocity = Vector2.zero;
        rb2d.AddForce(new Vector2(-1 * leftForce, upForce));
    }
	
	// Update is called once per frame
	void Update () {
	
	}


    //EXPLODE
    void OnCollisionEnter2D(Collision2D col)
    {
        if (audioClip != null)
        {
            audioSource.PlayOneShot(audioClip, GameManager.instance.getSoundLevel());
        }
        //Rock hit, explode it
        anim.SetTrigger(ANIM_EXPLODE);
        // The 1.2 s delay lets the explode animation and sound play before removal.
        Destroy(this.gameObject, 1.2f);
    }

    //SHOOT BULLET
    void OnTriggerEnter2D(Collider2D otherCollider)
    {
 
        //Did get touched by a bullet, meaning
        //we add points
        ShotScript shot = otherCollider.gameObject.GetComponent<ShotScript>();

        if (shot != null && !shot.isEnemyShot)
        {
            // Points only for player shots; the rock stops but is not destroyed here.
            GameControl.instance.increaseScore(100, true); //Increment score
            rb2d.velocity = Vector2.zero; //Reset velocity
        }
        
    }
}
