/*
 * Drives the special-move meter through one shared BarScript instance: other code raises, lowers
 * or sets fillAmount, and every frame that value is copied to the content image. Start fills
 * movesArray from debug mode or from level-unlock flags in PlayerPrefs, and a tap in the lower
 * right area cycles the selected move. activateWeapon applies the selected move to the dragon and
 * starts a coroutine that drains the meter every 0.15 seconds, then restores the normal weapon.
 * While that drain runs, weaponActivatedBool blocks new activations and the increase, decrease and
 * wipe calls.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BarScript : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake; any later BarScript destroys its own game object, so this keeps
    /// pointing at the first one.
    /// </summary>
    public static BarScript instance;
    [SerializeField]
    private float fillAmount;

    [SerializeField]
    private Image content;

    [SerializeField]
    private Image fireIcon;

    private bool weaponActivatedBool;

    private Dragon dragon;

    /// <summary>
    /// Amount drained per 0.15 second tick while a move is active; activateWeapon sets it to 0.01,
    /// or to 0.025 for invincibility.
    /// </summary>
    float decreaseIncriment = 0.01f;

    private List<SpecialMoveModel> movesArray = new List<SpecialMoveModel>();
    int moveIndex;

    private bool isInvincible;

    private void Awake()
    {
        //set the instance by itself if null
        if (null == instance)
        {
            instance = this;
        }
        else
        {
            //immediately destroy the new instance
            Destroy(gameObject);
        }
    }

    // Use this for initialization
    private void Start()
    {
        dragon = GameObject.Find("Dragon").GetComponent<Dragon>();

        string currentLevel = GameManager.instance.getCurrentLevel();
        int currentWorld = int.Parse(currentLevel.Substring(0, 1));

        if (GameManager.instance.isDebugModeOn())
        {
            movesArray.Add(new SpecialMoveModel(Dragon.LARGE_FIREBALL, "Specials/dragonfire_big"));
            movesArray.Add(new SpecialMoveModel(Dragon.TRIFECTA_FIREBALL, "Specials/fireball_x3"));
            movesArray.Add(new SpecialMoveModel(Dragon.ICE_SPEAR_SPECIAL, "Specials/icon_icespear"));
        }
        else
        {
            // Each move is added only if its level key holds 1, in this order, so list order
            // follows the worlds; e.g. with only 2-1 and 4-1 open the list is large fireball, then
            // ice spear.
            if (PlayerPrefs.GetInt(Constants.LEVEL_OPEN + "2-1", 0) == 1)
            {
                movesArray.Add(new SpecialMoveModel(Dragon.LARGE_FIREBALL, "Specials/dragonfire_big"));
            }
            if (PlayerPrefs.GetInt(Constants.LEVEL_OPEN + "3-1", 0) == 1)
            {
                movesArray.Add(new SpecialMoveModel(Dragon.TRIFECTA_FIREBALL, "Specials/fireball_x3"));
            }
            if (PlayerPrefs.GetInt(Constants.LEVEL_OPEN + "4-1", 0) == 1)
            {
                movesArray.Add(new SpecialMoveModel(Dragon.ICE_SPEAR_SPECIAL, "Specials/icon_icespear"));
            }
            if (PlayerPrefs.GetInt(Constants.LEVEL_OPEN + "5-1", 0) == 1)
            {
                movesArray.Add(new SpecialMoveModel(Dragon.INVINCIBLE, "Specials/armour"));
            }
        }
    }

    private void Update()
    {
        updateBar();
        if (Input.GetMouseButtonDown(0))
        {
            // Screen coordinates start at the bottom left, so the tap must land in the right 30%
            // of the screen and in its lower half.
            if (Input.mousePosition.x > (Screen.width * 0.7))
            {
                if (Input.mousePosition.y < (Screen.height / 2) && movesArray.Count > 1 && GameControl.instance.isGameRunning())
                {
                    // Wraps around the list, e.g. with three moves index 2 becomes 0; with only
                    // one move the count check above skips cycling.
                    moveIndex = (moveIndex + 1) % movesArray.Count;
                    fireIcon.sprite = Resources.Load<Sprite>(movesArray[moveIndex].getIconPrefab());
                }
            }
        }
    }

    private void updateBar()
    {
        content.fillAmount = fillAmount;
    }

    public void wipeBarOut()
    {
        if (!weaponActivatedBool)
        {
            this.fillAmount = 0f;
        }
    }

    public void increaseFillAmount()
    {
        if (fillAmount < 1 && !weaponActivatedBool)
            fillAmount += 0.1f;
    }

    public void decreaseFillAmount()
    {
        if (fillAmount > 0 && !weaponActivatedBool)
            fillAmount -= 0.1f;
    }

    /// <summary>
    /// Sets the value directly, without the weaponActivatedBool check that the other setters make.
    /// </summary>
    public void setScoreAmountPercent(float fillAmount)
    {
        this.fillAmount = fillAmount;
    }


    public void activateWeapon()
    {
        // With no move unlocked there is nothing to activate.
        if (!weaponActivatedBool && movesArray.Count > 0)
        {
            if (movesArray[moveIndex].getSpecialPrefab().Equals(Dragon.INVINCIBLE))
            {
                dragon.setInvincible(true);
                // The drain reads this flag, not moveIndex, when it ends, so cycling moves
                // mid-drain does not change how the active move is undone.
                isInvincible = true;
                decreaseIncriment = 0.025f;
            } else
            {
                dragon.changeWeapon(movesArray[moveIndex].getSpecialPrefab());
                decreaseIncriment = 0.01f;
            }
            StartCoroutine(beginDecreasingScore());
            weaponActivatedBool = true;
        }
    }

    private IEnumerator beginDecreasingScore()
    {
        // Each tick waits 0.15 seconds and then starts a fresh copy of this coroutine; a full
        // meter lasts about 100 ticks (about 15 seconds) at 0.01 and about 40 ticks (about 6
        // seconds) at 0.025. While the game is not running, ticks keep coming but subtract
        // nothing.
        if (fillAmount > decreaseIncriment)
        {
            if (GameControl.instance.isGameRunning())
            {
                fillAmount -= decreaseIncriment;
            }
            yield return new WaitForSeconds(0.15f);
            StartCoroutine(beginDecreasingScore());
        }
        else
        {
            // The meter keeps its last remainder, at most one increment, rather than being set to
            // zero.
            if (isInvincible)
            {
                dragon.setInvincible(false);
                isInvincible = false;
            }
            else
            {
                dragon.changeWeapon(Dragon.NORMAL_FIREBALL);
            }
            weaponActivatedBool = false;
        }
    }
}
