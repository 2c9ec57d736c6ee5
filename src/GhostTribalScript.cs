using UnityEngine;

//Ghost that starts moving on a z path and shifts to moving left
public class GhostTribalScript : MonoBehaviour
{
    private Vector2 movement;
    public Vector2 speed = new Vector2(0, 0);
    public Vector2 direction = new Vector2(-1, 0);
    private Vector2 angleDirection = new Vector2(-1, 1);
    private Rigidbody2D rb2d;
    public Vector2 angleSpeed = new Vector2(3, 3); 
    private float breakPoint; //The point at which this will swap from z to x axis
    private bool hasStartedMovingLeft;
    private Vector2 scenePoint;

    // Start is called before the first frame update
    void Start()
    {
        // Turns once the ghost climbs past 30-70% of the screen height.
        breakPoint = Random.Range(0.3f, 0.7f);
        rb2d = GetComponent<Rigidbody2D>();
    }


    void Update()
    {
        if(!hasStartedMovingLeft)
        {
            //Get ghost position
            scenePoint = Camera.main.WorldToScreenPoint(rb2d.position);
            if (Screen.height * breakPoint < scenePoint.y)
            {
                hasStartedMovingLeft = true; //Don't trigger this if ever again
            }
        }
        if (GameControl.instance.isGamePaused())
        {
            // While paused the ghost holds still; the branches below run only while it is not.
            movement = new Vector2(0, 0);
        }
        
        //Before the break point, move at an angle
        else if(!hasStartedMovingLeft)
        {
            movement = new Vector2(
                angleSpeed.x * angleDirection.x,
                angleSpeed.y * angleDirection.y
            );
        }
        //Post break point, move to the left until off screen
        else
        {
            // The default speed is zero, so the ghost halts after the turn unless speed is set on
            // the prefab.
            movement = new Vector2(
                speed.x * direction.x,
                speed.y * direction.y
            );
            
        }
    }

    void FixedUpdate()
    {
        if (rb2d == null)
        {
            rb2d = GetComponent<Rigidbody2D>();
        }
        rb2d.velocity = movement; //Set force and velocity in the moment
    }
}
