/*
 * Replays a per-level spawn script while the game runs. Start loads a JSON list of timed entries
 * for the current level, and Update walks that list in order, firing each entry once its
 * time_to_appear has passed. Entries of type "text" feed one shared teletype caption, and "boss"
 * entries are placed by name. Every other entry spawns at a height chosen by its height type, and
 * regular enemies also get behaviour flags copied in. skipIntroText suppresses later captions.
 */
using UnityEngine;
using TMPro.Examples;
using UnityEngine.EventSystems;

public class EnemyGenerator : MonoBehaviour {
  #region Fields
  private GameObject enemyPrefab;
  private Object prefab;
  private float spawnYPosition;
  private float spawnXPosition;
  private float timeSinceLastSpawned;
  private MoveScript moveScript;
  private WeaponScript weaponScript;
  private EnemyList enemyList;
  private float widthOfScreen;
  private float heightOfScreen;
  private GameObject canvas;
  private string currenLevel;
  public bool userClickedSkip = false;
  #endregion

  private int index = 0;

  void Start () {
    timeSinceLastSpawned = 0f;
    canvas = GameObject.Find("Canvas");
    enemyList = new EnemyList();
    string currentLevel = GameManager.instance.getCurrentLevel();
    // Expects a text asset for the current level; its JSON overwrites the fields of the fresh
    // EnemyList.
    TextAsset enemyFile = Resources.Load("Assets/Enemy/enemy-" + currentLevel) as TextAsset;
    JsonUtility.FromJsonOverwrite(enemyFile.text, enemyList);

    heightOfScreen = Camera.main.orthographicSize;
    // orthographicSize is half the visible height, so this is the full visible width in world
    // units; size 5 at 1920x1080 gives 5*2*1920/1080 ≈ 17.8.
    widthOfScreen = heightOfScreen * 2f * Screen.width / Screen.height;
    
    currenLevel = GameManager.instance.getCurrentLevel();
  }

  GameObject infoText;
  // Update is called once per frame
  void Update () {
    // The clock only advances while the game runs, and it stops once every entry has been used.
    if (GameControl.instance.isGameRunning() && index <= enemyList.enemies.Count - 1 )
    {
      timeSinceLastSpawned += Time.deltaTime;

      // The timer is never reset, so time_to_appear counts from the level's start. Entries fire
      // strictly in list order, at most one per frame.
      if (enemyList.enemies[index].time_to_appear < timeSinceLastSpawned)
      {
        if (enemyList.enemies[index].type == "text")
        {
          generateText();
        }
        else if (enemyList.enemies[index].type == "boss")
        {
          generateBoss();
        }
        else
        {
          generateEnemy();
        }
        // Every entry advances the index once, including a caption that was skipped.
        index++;
      }
    }
	}

  public void generateText()
  {
    // After a skip, text entries are still consumed but show nothing.
    if (userClickedSkip) return;
    // The caption object is created once and reused for each later text entry.
    if (null == infoText)
    {
      infoText = Instantiate(
      Resources.Load("FloatingTextPro") as GameObject);
      infoText.transform.SetParent(canvas.transform, false);
    }

    // For text entries, resource_name is handed to the teletype instead of being loaded as a
    // prefab.
    infoText.GetComponent<TeleType>().triggerNextText(enemyList.enemies[index].resource_name);
    infoText.GetComponent<TeleType>().isAOpeneningScene = false;

  }

  public void generateBoss()
  {
    GameObject enemy = Instantiate(
    Resources.Load(enemyList.enemies[index].resource_name) as GameObject);
    // Placement is chosen by prefab name: Shaman and Wizard enter low from the right, King is
    // placed on the left side, and any other boss enters from the right slightly below centre.
    if (enemyList.enemies[index].resource_name == "Shaman" || enemyList.enemies[index].resource_name == "Wizard")
    {
      enemy.transform.position = new Vector2(widthOfScreen + 5, heightOfScreen * .45f * -1);
    }
    else if (enemyList.enemies[index].resource_name == "King")
    {
      enemy.transform.position = new Vector2(widthOfScreen * -0.5f - 1, heightOfScreen * .45f * -1);
    }
    else 
    {
      enemy.transform.position = new Vector2(widthOfScreen + 5, heightOfScreen * .1f * -1);
    }
    

  }

  public void generateEnemy()
  {

    GameObject enemy = Instantiate(
    Resources.Load(enemyList.enemies[index].resource_name) as GameObject);

    float enemyHeight = enemyList.enemies[index].enemy_height;
    if (enemyList.enemies[index].enemy_height_type == "ground")
    {
      // Heights are fractions of orthographicSize; with size 5, ground picks y between -3.75 and
      // -2.5. An unrecognised height type keeps the data's enemy_height.
      enemyHeight = Random.Range(heightOfScreen * .75f * -1, heightOfScreen * .5f * -1);
    }
    else if (enemyList.enemies[index].enemy_height_type == "mid")
    {
      enemyHeight = Random.Range(heightOfScreen * .4f * -1, heightOfScreen * .4f);
    }
    else if (enemyList.enemies[index].enemy_height_type == "sky")
    {
      enemyHeight = Random.Range(heightOfScreen * .85f, heightOfScreen * .4f);
    }

    enemy.transform.position = new Vector2(widthOfScreen, enemyHeight);
    if (enemyList.enemies[index].type == "enemy")
    {
      //get the y speed so the enemies cannot move up or down
      moveScript = enemy.GetComponent<MoveScript>();
      if (moveScript)
      {
        // Keeps the prefab's horizontal speed but zeroes the vertical part.
        enemy.GetComponent<MoveScript>().speed = new Vector2(enemy.GetComponent<MoveScript>().speed.x, 0);
      }

      // The data's hp replaces the prefab default only on level 2-8, and only when it is nonzero.
      if (enemyList.enemies[index].enemy_hp != 0 && currenLevel.Equals("2-8"))
      {
        enemy.GetComponent<GeneralEnemyScript>().hp = enemyList.enemies[index].enemy_hp;
      }
      // These flags are copied only for type "enemy"; other non-text, non-boss types are only
      // positioned.
      enemy.GetComponent<GeneralEnemyScript>().doesEnemyShoot = enemyList.enemies[index].enemy_does_shoot;

      //other special option for enemies
      enemy.GetComponent<GeneralEnemyScript>().doesEnemyHop = enemyList.enemies[index].enemy_does_hop;
      enemy.GetComponent<GeneralEnemyScript>().doesEnemyStop = enemyList.enemies[index].enemy_does_stop;
      enemy.GetComponent<GeneralEnemyScript>().doesEnemyTeleport = enemyList.enemies[index].enemy_does_teleport;
    }
  }

  public void skipIntroText()
  {
    // The flag makes any later text entry return early in generateText.
    userClickedSkip = true;
    Destroy(infoText);
  }
}
