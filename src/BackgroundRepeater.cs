/*
 * Leapfrogs a sprite two widths ahead once it falls a full width behind the camera, so two copies
 * tile endlessly.
 */
using UnityEngine;

public class BackgroundRepeater : MonoBehaviour {
  private Transform cameraTransform;
  /// <summary>
  /// Fallback width, replaced in Start by the sprite's real width.
  /// </summary>
  private float spriteWidth = 48;

	void Start () {
    cameraTransform = Camera.main.transform;
    SpriteRenderer mySpriteRenderer = GetComponent<Renderer>() as SpriteRenderer;
    spriteWidth = mySpriteRenderer.sprite.bounds.size.x;
	}
	
	void Update () {
    if(transform.position.x + spriteWidth < cameraTransform.position.x){
      Vector3 position = transform.position;
      position.x += 2 * spriteWidth;
      transform.position = position;
    }
	}
}
