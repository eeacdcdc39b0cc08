/*
 * Builds resource boxes beside itself on a per-mode frame timer, and lets a player with empty
 * hands standing in its trigger cycle which of four box kinds it makes. Each Update counts up only
 * the current mode's counter; once that counter reaches the mode's reloadTime, the next frame
 * plays the ready sound, spawns that mode's box prefab at instancePos and resets the counter.
 */
using UnityEngine;
using UnityEngine.UI;

public class Factory : Structure
{
    [SerializeField] AudioSource readySound;
    [SerializeField] GameObject[] mode;
    [SerializeField] Box[] boxes;
    [SerializeField] Text bulleText;
    public Vector3 instancePos;
    private PlayerController player1;
    private PlayerController player2;
    private bool canUseP1 = false;
    private bool canUseP2 = false;
    /// <summary>
    /// Starts at 3 so the ChangeMode call in Start wraps to mode 0.
    /// </summary>
    private int currentMode = 3;
    private string[] texts = new string[4]{"<color=#d0ffa4>AUTOGUN</color>", "<color=#ff7214>CANNON</color>", "<color=#ffc909>LAZER</color>", "<color=#25ffd3>REPAIR</color>"};
    /// <summary>
    /// Counted in Update calls, not seconds; switching modes leaves each counter where it was.
    /// </summary>
    private int[] reload = new int[4];
    private int[] reloadTime = new int[4];
    private int NextBoxType = 0;

    void Start()
    {
        player1 = GameObject.Find("Player 1").GetComponent<PlayerController>();
        player2 = GameObject.Find("Player 2").GetComponent<PlayerController>();
        ChangeMode();
        reload[0] = 0;
        reload[1] = 0;
        reload[2] = 0;
        reload[3] = 0;
        reloadTime[0] = 600;
        reloadTime[1] = 700;
        reloadTime[2] = 800;
        reloadTime[3] = 100;
    }

    void Update()
    {
        if (GameManager.gamePaused) return;
        // Requiring empty hands keeps a player holding a box from switching the mode.
        if ((canUseP1 && Input.GetButtonDown("Action P1") && player1.box == null) || (canUseP2 && Input.GetButtonDown("Action P2") && player2.box == null)) {
            ChangeMode();
        }
        // E.g. in mode 0 the counter climbs from 0 to 600 over 600 frames and the 601st frame
        // spawns a box, whether or not earlier boxes were taken.
        if (reload[currentMode] < reloadTime[currentMode]) reload[currentMode]++;
        else {
            CreateBox();
        }
    }

    public void ChangeMode () {
        mode[currentMode].SetActive(false);
        // Cycles 0, 1, 2, 3 and back to 0, so mode, boxes and texts each need four entries.
        currentMode = (currentMode + 1) % 4;
        mode[currentMode].SetActive(true);
        bulleText.text = texts[currentMode];
    }

    void CreateBox () {
        readySound.Play();
        Instantiate(boxes[currentMode], transform.position + instancePos, Quaternion.identity);
        reload[currentMode] = 0;
    }

    void OnTriggerEnter2D (Collider2D col) {
        if (col.tag == "Player") {
            if (col.GetComponent<PlayerController>().playerID == 0) canUseP1 = true;
            else canUseP2 = true;
        }
    }

    void OnTriggerExit2D (Collider2D col) {
        if (col.tag == "Player") {
            if (col.GetComponent<PlayerController>().playerID == 0) canUseP1 = false;
            else canUseP2 = false;
        }
    }
}
