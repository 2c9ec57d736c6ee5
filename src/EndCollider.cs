using UnityEngine;

/// <summary>
/// Marks the object that ends a level; the Dragon wins when it walks into it.
/// </summary>
public class EndCollider : MonoBehaviour {
}
