/*
 * Holds a shot's damage and enemy flag, destroying its object 20 seconds after Start.
 */
using UnityEngine;

public class ShotScript : MonoBehaviour {
    public bool isEnemyShot;

	public int damage = 1;

    private void Start() {
        Destroy(gameObject, 20);
    }
}
