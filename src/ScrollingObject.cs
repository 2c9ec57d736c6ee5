/*
 * Drives a Rigidbody2D leftward at backgroundSpeed times the game speed multiplier, which is read
 * once at Start (for example 3.5 × 2 = 7 units per second). The velocity is zeroed whenever the
 * game is not running.
 */
using UnityEngine;

public class ScrollingObject : MonoBehaviour {
  public float backgroundSpeed = 3.5f;
  private Rigidbody2D rb2d;
  private float gameSpeed;
  // Use this for initialization
  void Start () {
    gameSpeed = GameControl.instance.getGameSpeedMultiplier();
    rb2d = GetComponent<Rigidbody2D>();
    rb2d.velocity = new Vector2(backgroundSpeed * gameSpeed * -1, 0);
  }
	
	// Update is called once per frame
	void Update () {
		if (GameControl.instance.isGameRunning())
    {
      rb2d.velocity = new Vector2(backgroundSpeed * gameSpeed * -1, 0);
    }
    else
    {
      rb2d.velocity = new Vector2(0, 0);
    }
	}

}
