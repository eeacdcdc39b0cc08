/*
 * A bullet that plays a travel sound from Start and, on hitting a target, acts on everything
 * within 1 unit. Layer 9 objects are destroyed, Enemy-tagged ones take strength damage in mode 0,
 * and layer 8 structures take it in mode 1.
 */
using UnityEngine;

public class Missile : Bullet
{
    public AudioSource trajectSound;
    public AudioSource explodSound;

    private void Start()
    {
        rb = GetComponent<Rigidbody2D>();

        trajectSound.Play();
    }

    protected override void HitTarget(Collider2D collider)
    {
        trajectSound.Stop();
        explodSound.Play();

        Vector2 center = new Vector2(transform.position.x, transform.position.y);
        Collider2D[] hitColliders = Physics2D.OverlapCircleAll(center, 1f);

        foreach (Collider2D hit in hitColliders)
        {

            if (hit.gameObject.layer == 9)
            {
                Destroy(hit.gameObject);
            }

            if (hit.tag == "Enemy" && mode == 0)
            {
                hit.GetComponent<Enemy>().Damage(strength);
            }
            else if (hit.gameObject.layer == 8 && mode == 1)
            {
                hit.GetComponent<Structure>().Damage(strength);
            }
        }
        // HitAnim runs on the GameManager, so it is not stopped if this bullet is destroyed or
        // disabled.
        GameObject.Find("Game Manager").GetComponent<GameManager>().StartCoroutine(HitAnim());
    }
}
