/*
 * Spawns one random enemy prefab off the right side of the screen each time a timer passes
 * spawnRate while the game runs. Update drives the timer, generateEnemy picks a kind from a pool
 * that widens with the game level, and generateGeneralEnemy loads the prefab by name from
 * Resources, places it and sets its GeneralEnemyScript flags. The fields spawnXPosition,
 * spawnYPosition, moveScript and index only hold values for the spawn in progress.
 */
using UnityEngine;

public class EnemyPool : MonoBehaviour
{
    private GameObject enemyPrefab;
    private Object prefab;
    /// <summary>
    /// Seconds between spawns, not spawns per second, since Update compares the elapsed time
    /// against it.
    /// </summary>
    public float spawnRate = 1f;
    private float spawnYPosition, spawnXPosition;
    /// <summary>
    /// These bounds go to the int overload of Random.Range, which excludes the upper bound, so x
    /// falls in 20 to 24 and airborne y in -1 to 4.
    /// </summary>
    int minYValue = -1;
    int maxYValue = 5;
    int minXValue = 20;
    int maxXValue = 25;
    private float timeSinceLastSpawned;
    private MoveScript moveScript;
    private WeaponScript weaponScript;

    //The height range at which we can spawn items on the ground
    int minYGroundValue = -3;
    int maxYGroundValue = -2;

    void Start()
    {
        timeSinceLastSpawned = 0f;
    }

    // Update is called once per frame
    void Update()
    {
        timeSinceLastSpawned += Time.deltaTime;
        // Time keeps adding up while the game is not running, so once spawnRate has passed a spawn
        // comes on the first running frame.
        if (timeSinceLastSpawned >= spawnRate && GameControl.instance.isGameRunning())
        {
            // Reset to zero rather than reduced by spawnRate, so any time beyond spawnRate is
            // dropped.
            timeSinceLastSpawned = 0;

            generateEnemy();
        }
    }

    //Many enemies to spawn
    private const string ENEMY_TUCAN = "Tucan", ENEMY_MOOSE = "Moose", ENEMY_KNIGHT_BOW = "KnightBow", ENEMY_KNIGHT_SPEAR = "KnightSpear";
    private const string ENEMY_WIZARD = "Wizard", ENEMY_CENTAUR = "Centaur", ENEMY_ZOMBIE = "Zombie", ENEMY_GOBLIN = "Goblin", ENEMY_AMAZON = "Amazon",
        ENEMY_SHROOM = "Shroom", ENEMY_SHAMAN = "Shaman", ENEMY_BAT = "Bat", ENEMY_FAIRY = "Fairy", ENEMY_HULA_GHOST = "HulaGhost", ENEMY_GHOST_TRIBAL = "GhostTribal",
        ENEMY_TRIBESMAN = "Tribesman", ENEMY_AIRGOBLIN = "AirGoblin"; 
    int index;

    //Spawn a random enemy from our list of enemies 
    public void generateEnemy()
    {

        //Random enemy, more kinds as the level rises
        index = Random.Range(0, (GameControl.instance.getGameLevel()+1)*4);

        // With the upper bound excluded, level 0 draws 0 to 3, level 1 draws 0 to 7 and level 4
        // draws 0 to 19; from level 5 on, draws of 20 or more fall to the default shooting ground
        // Wizard.
        switch (index)
        {
            case 0:
                generateGeneralEnemy(ENEMY_TUCAN, false, false);
                break;
            case 1:
                generateGeneralEnemy(ENEMY_MOOSE, false, true);
                break;
            case 2:
                generateGeneralEnemy(ENEMY_AIRGOBLIN, true, false);
                break;
            case 3:
                generateGeneralEnemy(ENEMY_BAT, false, false);
                break;
            case 4:
                 generateGeneralEnemy (ENEMY_KNIGHT_BOW, false, true);
                break;
            case 5:
                generateGeneralEnemy(ENEMY_KNIGHT_SPEAR, false, true);
                break;
            case 6:
                generateGeneralEnemy(ENEMY_CENTAUR, false, true);
                break;
            case 7:
                generateGeneralEnemy(ENEMY_CENTAUR, true, true);
                break;
            case 8:
                generateGeneralEnemy(ENEMY_WIZARD, false, true);
                break;
            case 9:
                generateGeneralEnemy(ENEMY_WIZARD, true, true);
                break;
            case 10:
                // The only case that sets the teleport flag, through the four-argument overload.
                generateGeneralEnemy(ENEMY_WIZARD, false, false, true);
                break;
            case 11:
                generateGeneralEnemy(ENEMY_ZOMBIE, false, true);
                break;
            case 12:
                generateGeneralEnemy(ENEMY_ZOMBIE, true, true);
                break;
            case 13:
                generateGeneralEnemy(ENEMY_GOBLIN, true, true);
                break;
            case 14:
                generateGeneralEnemy(ENEMY_AMAZON, true, true);
                break;
            case 15:
                generateGeneralEnemy(ENEMY_SHROOM, true, true);
                break;
            case 16:
                generateGeneralEnemy(ENEMY_SHROOM, true, true);
                break;
            case 17:
                generateGeneralEnemy(ENEMY_GHOST_TRIBAL, true, false);
                break;
            case 18:
                generateGeneralEnemy(ENEMY_HULA_GHOST, true, false);
                break;
            case 19:
                generateGeneralEnemy(ENEMY_TRIBESMAN, true, true);
                break;
            default:
                generateGeneralEnemy(ENEMY_WIZARD, true, true);
                break;
        }

       
    }

    /// <summary>
    /// Shorthand for enemies that don't teleport.
    /// </summary>
    public void generateGeneralEnemy(string enemyName, bool doesShoot, bool isGroundEnemy)
    {
        generateGeneralEnemy(enemyName,  doesShoot,  isGroundEnemy, false);
    }

    public void generateGeneralEnemy(string enemyName, bool doesShoot, bool groundEnemy, bool doesEnemyTeleport)
    {

        spawnXPosition = Random.Range(minXValue, maxXValue);
        //If this is a ground item, spawn it within the range of the ground, else generic height
        if (!groundEnemy)
        {
            spawnYPosition = Random.Range(minYValue, maxYValue);
        }
        else
        {
            spawnYPosition = Random.Range(minYGroundValue, maxYGroundValue);
        }

        // The name must match a prefab under a Resources folder; the instance is moved to the
        // chosen point after it is created.
        GameObject enemy = Instantiate(Resources.Load(enemyName) as GameObject);    
        enemy.transform.position = new Vector2(spawnXPosition, spawnYPosition);
        moveScript = enemy.GetComponent<MoveScript>();
        // Keeps the prefab's horizontal speed but zeroes the vertical part, so spawned enemies
        // travel level.
        if(moveScript)
        {
            enemy.GetComponent<MoveScript>().speed = new Vector2(enemy.GetComponent<MoveScript>().speed.x, 0);
        }

        enemy.GetComponent<GeneralEnemyScript>().doesEnemyShoot = doesShoot;
        // Shooting enemies are also flagged to stop, while non-shooters keep moving.
        enemy.GetComponent<GeneralEnemyScript>().doesEnemyStop = doesShoot;
        enemy.GetComponent<GeneralEnemyScript>().doesEnemyTeleport = doesEnemyTeleport;

    }

}
