/*
 * Tracks hp for an object and removes it once shots from the opposing side bring hp to zero or
 * below.
 */
using UnityEngine;

public class HealthScript : MonoBehaviour
{

    public int hp = 1;
    public bool isEnemy = true;


    public void Damage(int damageCount)
    {
        hp -= damageCount;
        if (hp <= 0)
        {
            Destroy(gameObject);
        }
    }

    void OnTriggerEnter2D(Collider2D otherCollider)
    {
        ShotScript shot = otherCollider.gameObject.GetComponent<ShotScript>();
        if (shot != null)
        {
            // Same-side shots pass through untouched and are not destroyed.
            if(shot.isEnemyShot != isEnemy) //Enemy can't hurt enemy and friend can't hurt friend
            {
                //Bullet connected
                Damage(shot.damage);
                Destroy(shot.gameObject);
            }
        }

    }
}
