/*
 * A beam bullet that stretches along a ray to the first collider it finds instead of travelling.
 * Start and SpecialEffect each cast a 16-unit ray along -transform.right. SpecialEffect then
 * damages Enemy-tagged colliders up to that distance when mode is 0, and Move counts down to
 * destroying the object.
 */
using UnityEngine;

public class Lazer : Bullet
{
    /// <summary>
    /// Counts Move calls; starting from 2, the object is destroyed on the second call.
    /// </summary>
    int disapearTimer = 2;

    private void Start()
    {
        rb = GetComponent<Rigidbody2D>();

        RaycastHit2D hit = Physics2D.Raycast(transform.position, -transform.right, 16);

        if (hit.collider != null)
        {
            float dist = Vector3.Distance(hit.point, transform.position);
            // The x scale is distance over 8: a hit 4 units away gives 0.5, and the no-hit value
            // of 2 matches the full 16-unit ray.
            transform.localScale = new Vector3(dist / 8, 1, 1);
        }
        else
            transform.localScale = new Vector3(2, 1, 1);
    }

    protected override void Move()
    {
        disapearTimer--;
        transform.localScale = new Vector3(1, -1, 1);

        if (disapearTimer == 0)
            Destroy(gameObject);
    }

    protected override void SpecialEffect()
    {
        RaycastHit2D[] hits;

        RaycastHit2D hit = Physics2D.Raycast(transform.position, -transform.right, 16);

        if (hit.collider != null)
        {
            float dist = Vector3.Distance(hit.point, transform.position);
            transform.localScale = new Vector3(dist / 8, -1, 1);
            hits = Physics2D.RaycastAll(transform.position, -transform.right, dist);
        }
        else
        {
            transform.localScale = new Vector3(2, -1, 1);
            hits = Physics2D.RaycastAll(transform.position, -transform.right, 16);
        }
        

        


        foreach(RaycastHit2D h in hits)
        {
            
            if(h.collider.tag == "Enemy" && mode == 0)
            {
                h.collider.GetComponent<Enemy>().Damage(strength);
            }
            
        }
        
    }

    protected override void HitTarget(Collider2D col)
    {
    }


}
