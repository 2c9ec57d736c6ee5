/*
 * Shared hit-point base for the boss scripts, which lower hp through decreaseLife and test for
 * zero or below themselves.
 */
using UnityEngine;

public class EnemyClass : MonoBehaviour
{
    public Rigidbody2D rb2d;
    public int hp = 1;
    public bool isEnemy = true;
    public float dieAnimationLength = 1f;

    public void decreaseLife()
    {
        hp = hp - 1;
    }

    /// <summary>
    /// No clamping is applied, so hp can drop below zero.
    /// </summary>
    public void decreaseLife(int damageValue)
    {
        hp = hp - damageValue;
    }

    public virtual void Awake()
    {

    }

    public virtual void Start()
    {

    }

    // Update is called once per frame
    public virtual void Update()
    {

    }

}
