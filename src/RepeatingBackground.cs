/*
 * Scrolling tile that jumps two widths to the right once it moves a full collider width left of
 * the origin, so it lands behind its partner. It can optionally switch to the next background in a
 * fixed cycle, choosing foreground or background art by the object's name.
 */
using UnityEngine;

public class RepeatingBackground : MonoBehaviour {

  float groundHorizontalLength;
  public bool doesBackgroundChange = false;
  private BoxCollider2D groundCollider;
  private bool hasImageChanged = false;
  private Sprite newBackground;
  /// <summary>
  /// Cycled with wrap-around; the first swap uses "1.2", because the index is incremented before
  /// use.
  /// </summary>
  private string[] backgroundArray = { "1.1", "1.2", "1.3", "3.1", "4.2", "4.3", "5.4", "5.5"};
  private int currentBackgroundIndex;
	void Start () {
    //get the length horizontally
    groundCollider = GetComponent<BoxCollider2D>();
    groundHorizontalLength = groundCollider.size.x;
	}
	
	// Update is called once per frame
	void Update () {

    if (transform.position.x < -groundHorizontalLength)
    {
      setNewImageValue();
      repositionBackground();
    }
		
	}

  public void setNewImageValue()
  {
    if (doesBackgroundChange)
    {
      currentBackgroundIndex++;
      string nextBackgroundLevel = backgroundArray[currentBackgroundIndex % backgroundArray.Length];
      // Objects whose name contains "FG_" load the fg_im sprite; all others load bg_im.
      if (gameObject.transform.name.Contains("FG_"))
      {
        newBackground = Resources.Load<Sprite>("backgrounds/background_" + nextBackgroundLevel + "/fg_im");
      }
      else
      {
        newBackground = Resources.Load<Sprite>("backgrounds/background_" + nextBackgroundLevel + "/bg_im");
      }
      hasImageChanged = true;
    }
  }

  private void repositionBackground()
  {
    // Assumes two equal tiles side by side; with a 20-unit collider, a tile at -20.1 moves to
    // 19.9.
    Vector2 groundOfffset = new Vector2(groundHorizontalLength * 2f, 0);
    transform.position = (Vector2)transform.position + groundOfffset;
    // The sprite loaded earlier is applied only here, right after the jump.
    if (hasImageChanged)
    {
      GetComponent<SpriteRenderer>().sprite = newBackground;
      hasImageChanged = false;
    }
  }
}
