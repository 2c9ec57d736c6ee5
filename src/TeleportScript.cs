/*
 * Moves its object to random heights: startTeleporting begins a coroutine that keeps restarting
 * itself. Each pass plays the teleport animation and sound, waits timeBeforeTeleport, then jumps
 * to a random y between yMin and yMax.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TeleportScript : MonoBehaviour
{
    public float timeBeforeTeleport = 0.5f;
    public int teleportFrequency = 1;
    static string STATE_TELEPORT = "Teleport";
    public float yMin = -3;
    public float yMax = 3;
    private float randNum = 1;
    private Animator anim;
    Rigidbody2D rb2d;

    public AudioClip teleportClip;
    private AudioSource audioSource;

    void Start()
    {
        anim = GetComponent<Animator>();
        rb2d = GetComponent<Rigidbody2D>();
        audioSource = GetComponent<AudioSource>();
    }

    public void startTeleporting()
    {
        StartCoroutine(teleport());
    }

    IEnumerator teleport()
    {
        // While the game is not running the loop waits one frame, so this check runs again every
        // frame.
        if (GameControl.instance.isGameRunning())
        {
            anim.SetTrigger(STATE_TELEPORT);

            if (teleportClip != null)
            {
                audioSource.PlayOneShot(teleportClip, GameManager.instance.getSoundLevel());
            }

            yield return new WaitForSeconds(timeBeforeTeleport);
            randNum = Random.Range(yMin, yMax);
            // Keeps x and drops the Vector3's z, since the rigidbody position is 2D;
            // teleportFrequency seconds then pass before the next pass.
            rb2d.position = new Vector3(rb2d.position.x, randNum, 0);

            yield return new WaitForSeconds(teleportFrequency);
        }

        yield return null;
        StartCoroutine(teleport());
    }
}
