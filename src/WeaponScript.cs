using UnityEngine;

/// <summary>
/// Fires the current shot prefab from this object's position; the shot's own prefab makes it fly.
/// </summary>
public class WeaponScript : MonoBehaviour {
    public GameObject shotPrefab;

    public void Attack(bool isEnemy) {
        GameObject shot = Instantiate(shotPrefab);
        shot.transform.position = transform.position;
        // Comets carry no ShotScript; a shot marked as the enemy's cannot hurt enemies.
        ShotScript shotScript = shot.GetComponent<ShotScript>();
        if (shotScript != null)
        {
            shotScript.isEnemyShot = isEnemy;
        }
    }

    public void changeShotPrefab(string shotName) {
        shotPrefab = Resources.Load(shotName) as GameObject;
    }
}
