/*
 * A resource crate that either player can pick up, carry, drop and spend on a turret or barrier.
 * Trigger callbacks record which players, turret and barrier overlap it. Update then reads the
 * Action and Cancel buttons to pick the box up (parenting it to the player and calling Carry),
 * drop it, reload a turret whose munitionType equals resourceType, or, for resourceType 3, repair
 * a turret or barrier. Touching an enemy or anything on layer 9 destroys it.
 */
using UnityEngine;


public class Box : MonoBehaviour
{
    private PlayerController player1;
    private PlayerController player2;
    private Turret t;
    private Barrier b;
    public int resourceType = 0;
    public int quantity = 500; 
    private bool canTakeP1 = false;
    private bool canTakeP2 = false;
    private bool carried = false;
    private Rigidbody2D rb;

    void Start()
    {
        player1 = GameObject.Find("Player 1").GetComponent<PlayerController>();
        player2 = GameObject.Find("Player 2").GetComponent<PlayerController>();
        rb = GetComponent<Rigidbody2D>();
    }

    void Update()
    {
        if (GameManager.gamePaused) return;
        // A carried box is held 0.3 units along the holder's -right axis, the side
        // PlayerController turns toward the motion.
        if (carried) {
            if (this == player1.box) transform.position = player1.transform.position - player1.transform.right * .3f;
            if (this == player2.box) transform.position = player2.transform.position - player2.transform.right * .3f;
        }

        rb.velocity = Vector2.zero;

        // Pickup needs the player in range, a fresh press, a free box and empty hands; the
        // collider is disabled while carried.
        if (canTakeP1 && Input.GetButtonDown("Action P1") && !carried && player1.box == null) {
            GetComponent<BoxCollider2D>().enabled = false;
            carried = true;
            transform.SetParent(player1.transform);
            transform.position = player1.transform.position - player1.transform.right * .3f;
            transform.rotation = player1.transform.rotation;
            player1.Carry(this);
        
        } else if (canTakeP2 && Input.GetButtonDown("Action P2") && !carried && player2.box == null) {
            GetComponent<BoxCollider2D>().enabled = false;
            carried = true;
            transform.SetParent(player2.transform);
            transform.position = player2.transform.position - player2.transform.right * .3f;
            transform.rotation = player2.transform.rotation;
            player2.Carry(this);

        } else if (carried && Input.GetButtonDown("Cancel P1") && this == player1.box) {
            GetComponent<BoxCollider2D>().enabled = true;
            carried = false;
            transform.SetParent(player1.transform.parent);
            player1.Carry(null);
        } 
        else if (carried && Input.GetButtonDown("Cancel P2") && this == player2.box) {
            GetComponent<BoxCollider2D>().enabled = true;
            carried = false;
            transform.SetParent(player2.transform.parent);
            player2.Carry(null);
        } 
        // A matching munitionType reloads the turret by quantity; otherwise a resourceType 3 box
        // repairs only below 75% health, e.g. 7/10 = 0.7 repairs but 8/10 does not. The float cast
        // keeps the ratio from truncating to 0. If neither applies, the box stays held.
        if (carried && t != null && Input.GetButtonDown("Action P1") && this == player1.box) {
            if (t.munitionType == resourceType) {
                t.Reload(quantity);
                Destroy(gameObject);
            }
            else if (resourceType == 3 && (float) t.health/t.maxHealth < .75f) {
                t.Repair();
                Destroy(gameObject);
            }
        }
        if (carried && t != null && Input.GetButtonDown("Action P2") && this == player2.box) {
            if (t.munitionType == resourceType) {
                t.Reload(quantity);
                Destroy(gameObject);
            }
            else if (resourceType == 3 && (float) t.health/t.maxHealth < .75f) {
                t.Repair();
                Destroy(gameObject);
            }
        }

        // Barriers can only be repaired, under the same 75% rule.
        if (carried && b != null && Input.GetButtonDown("Action P1") && this == player1.box) {
            if (resourceType == 3 && (float) b.health/b.maxHealth < .75f) {
                b.Repair();
                Destroy(gameObject);
            }
        }
        if (carried && b != null && Input.GetButtonDown("Action P2") && this == player2.box) {
            if (resourceType == 3 && (float) b.health/b.maxHealth < .75f) {
                b.Repair();
                Destroy(gameObject);
            }
        }
    }


    /// <summary>
    /// Any Player collider whose playerID is not 0 counts as player 2.
    /// </summary>
    void OnTriggerEnter2D (Collider2D col) {
        if (col.tag == "Player") {
            if (col.GetComponent<PlayerController>().playerID == 0) canTakeP1 = true;
            else canTakeP2 = true;
        }

        if (col.tag == "Turret") {
            t = col.GetComponent<Turret>();
        }

        if (col.tag == "Barrier") {
            b = col.GetComponent<Barrier>();
        }

        if (col.tag == "Enemy" || col.gameObject.layer == 9) {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Leaving clears the matching flag or reference, so a box can only be spent while it overlaps
    /// the target.
    /// </summary>
    void OnTriggerExit2D (Collider2D col) {
        if (col.tag == "Player") {
            if (col.GetComponent<PlayerController>().playerID == 0) canTakeP1 = false;
            else canTakeP2 = false;
        }

        if (col.tag == "Barrier") {
            b = null;
        }

        if (col.tag == "Turret") {
            t = null;
        }
    }
}
