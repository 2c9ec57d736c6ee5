using UnityEngine;

/// <summary>
/// Moves its body at speed times direction on each axis; stands still while the game is not
/// running.
/// </summary>
public class MoveScript : MonoBehaviour {
    public Vector2 speed = new Vector2(5, 5);
    public Vector2 direction = new Vector2(-1, 0);
    private Rigidbody2D rb2d;

    void FixedUpdate() {
        if (rb2d == null)
        {
            rb2d = GetComponent<Rigidbody2D>();
        }
        if (GameControl.instance.isGameRunning())
        {
            rb2d.velocity = new Vector2(speed.x * direction.x, speed.y * direction.y);
        }
        else
        {
            rb2d.velocity = new Vector2(0, 0);
        }
    }
}
