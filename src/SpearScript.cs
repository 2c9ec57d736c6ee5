using UnityEngine;

/// <summary>
/// Thrown spear that gets a random impulse up and to the left once, then turns to face along its
/// flight arc.
/// </summary>
public class SpearScript : MonoBehaviour
{
    public Rigidbody2D rb2d;
    int leftForce;
    int upForce;
    public int leftForceMin = 300;
    public int leftForceMax = 700;
    public int upForceMin = 300;
    public int upForceMax = 500;

       // Use this for initialization
       void Start()
    {
        rb2d = GetComponent<Rigidbody2D>();
        // The int overload of Random.Range excludes the maximum, so leftForce lies in 300..699 and
        // upForce in 300..499 with the defaults.
        leftForce = Random.Range(leftForceMin, leftForceMax);
        upForce = Random.Range(upForceMin, upForceMax);
        // Velocity is cleared first so the arc depends only on this single force.
        rb2d.velocity = Vector2.zero;
        rb2d.AddForce(new Vector2(-1 * leftForce, upForce));
    }

    // Update is called once per frame
    void Update()
    {
            //get current velocity
            Vector2 v = rb2d.velocity;
        //check if zero velocity, as if we aren't moving we will just get the original rotation
        if (v != Vector2.zero) {
            //get angle
            float ang = Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg; //convert radians, returned by the Atan2 function to degrees so the object will be rotated but in degrees
            //set angle
            transform.rotation = Quaternion.AngleAxis(ang, Vector3.forward); //Specifies that the object will be rotated along the Z axis (in 2D, you only rotate along Z so you won't get any glitches without any effects of rotating along axis)
        }

    }
}
