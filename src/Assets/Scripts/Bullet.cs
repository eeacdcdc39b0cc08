/*
 * Moves a projectile along its local negative x axis at speed on each unpaused frame, and halts it
 * while GameManager.gamePaused is set. A trigger contact with the target that mode selects damages
 * that target by strength and destroys the bullet. Subclasses can change the motion, add a
 * per-frame effect or change the hit through the virtual methods.
 */
using System.Collections;
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public int strength = 1;
    public float speed = 1.0f;
    // 0: a turret's shot, hits enemies; 1: an enemy's shot, hits structures
    public int mode = 0;

    protected Rigidbody2D rb;

    private void Start()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    private void Update()
    {
        if (!GameManager.gamePaused)
        {
            Move();
            SpecialEffect();
        }
        else
            rb.velocity = Vector2.zero;
    }

    protected virtual void Move()
    {
        rb.velocity = -transform.right * speed;
    }

    protected virtual void SpecialEffect()
    {
    }

    protected virtual void HitTarget(Collider2D col)
    {
        if (mode == 0)
            col.GetComponent<Enemy>().Damage(strength);
        else
            col.GetComponent<Structure>().Damage(strength);
        Destroy(gameObject);
    }

    // Started on the Game Manager so that it outlives the bullet
    protected IEnumerator HitAnim()
    {
        GameManager gm = GameObject.Find("Game Manager").GetComponent<GameManager>();
        // Vector3 is a struct, so this copy keeps the position after the Destroy below.
        Vector3 position = transform.position;
        Destroy(gameObject);
        yield return gm.ExplosionAnimation(position);
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if ((mode == 0 && col.tag == "Enemy") || (mode == 1 && col.gameObject.layer == 8))
            HitTarget(col);
    }
}
