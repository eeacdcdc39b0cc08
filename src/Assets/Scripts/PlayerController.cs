/*
 * Moves one of two players from keyboard or pad axes and lets them ride a turret. Each frame
 * Update zeroes the rigidbody velocity, then either passes control to the mounted Turret's
 * TurretControl or reads this player's own axes, chosen by playerID. Turret triggers offer a
 * turret through CanMount, Box records the held box through Carry, and Turret releases the player
 * through Dismount.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public int playerID;
    private Rigidbody2D rb;
    public Box box;
    private Turret canMountTurret;
    private Turret mountedTurret;
    public float speed = 1.5f;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    void Update()
    {
        // Velocity is cleared every frame, so a mounted player, whose input goes to the turret,
        // stays still.
        rb.velocity = Vector2.zero;
        if (mountedTurret != null) mountedTurret.TurretControl();
        else CharacterControls();

        // Scaling to speed and turning the sprite toward the motion are both skipped while the
        // game is paused.
        if (!GameManager.gamePaused && rb.velocity != Vector2.zero) {
            rb.velocity = rb.velocity.normalized * speed;
            var ang = Vector2.Angle(-Vector2.right, rb.velocity);
            // Vector2.Angle only gives 0 to 180, so the cross product sign picks the other half:
            // moving up (0,1) gives z of -1 and keeps 90, while moving down gives z of 1 and
            // becomes 360 - 90 = 270.
            if (Vector3.Cross(-Vector2.right, rb.velocity).z > 0) ang = 360 - ang;
            transform.rotation = Quaternion.Euler (0, 0, -ang);
        }
    }

    private void CharacterControls() {
        switch(playerID) {
            case 0 : ControlsP1(); break;
            case 1 : ControlsP2(); break;
        }
    }

    public void CanMount (Turret t) {
        canMountTurret = t;
    }

    public void Carry (Box b) {
        box = b;
    }

    private void Mount () {
        // Nothing happens with no turret in range or when another player already occupies it; the
        // player is snapped onto the turret and its collider stays off until Dismount.
        if (canMountTurret == null || canMountTurret.player != null) return;
        rb.velocity = Vector2.zero;
        mountedTurret = canMountTurret;
        mountedTurret.player = this;
        transform.position = mountedTurret.transform.position;
        GetComponent<CircleCollider2D>().enabled = false;
    }

    public void Dismount () {
        // Places the player half a unit right of the turret and turns its collider back on.
        transform.position = mountedTurret.transform.position + Vector3.right * .5f;
        GetComponent<CircleCollider2D>().enabled = true;
        mountedTurret.player = null;
        mountedTurret = null;
    }

    private void ControlsP1() {
        rb.velocity = new Vector2(Input.GetAxisRaw("Horizontal P1"), Input.GetAxisRaw("Vertical P1")).normalized;
        if (Input.GetButtonDown("Action P1")) {
            Mount();
        }
    }

    private void ControlsP2() {
        rb.velocity = new Vector2(Input.GetAxisRaw("Horizontal P2"), Input.GetAxisRaw("Vertical P2")).normalized;
        if (Input.GetButtonDown("Action P2")) {
            Mount();
        }
    }
}
