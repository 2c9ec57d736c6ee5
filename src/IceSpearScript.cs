using UnityEngine;

//For animal towers
public class IceSpearScript : MonoBehaviour {
    /// <summary>
    /// Projectile whose sprite turns to face its direction of travel.
    /// </summary>
    public Rigidbody2D rb2d;
    public int leftForce, upForce;

	// Use this for initialization
	void Start () {
        rb2d = GetComponent<Rigidbody2D>();
        rb2d.velocity = Vector2.zero;
        rb2d.AddForce(new Vector2(-1 * leftForce, upForce));
    }
	
	// Update is called once per frame
	void Update () {

        Vector2 v = rb2d.velocity;
        if(v != Vector2.zero)
        {
            // Atan2 gives the heading in degrees about the z axis; a zero velocity is skipped to
            // keep the last rotation.
            float angle = Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg;
            transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        }
    }
}
