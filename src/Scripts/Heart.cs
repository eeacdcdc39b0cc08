/*
 * A structure whose loss ends the game. Below a quarter of its health a red overlay pulses, its
 * alpha following a cosine from 0 to 1 about every 63 frames. On destruction it calls GameOver on
 * the Game Manager object.
 */
using UnityEngine;

public class Heart : Structure
{
    [SerializeField] private AudioSource hitSound;

    [SerializeField] private SpriteRenderer red;

    private float counter = 0;

    private void Update()
    {
        if ((float)health / maxHealth <= 0.25f)
        {
            counter++;
            red.color = new Color(1, 1, 1, (Mathf.Cos(counter / 10) + 1) / 2);
        }
    }

    public override void HitSpecialEffect()
    {
        hitSound.Play();
    }
    public override void Destroy()
    {
        if(GameObject.Find("Game Manager") != null) GameObject.Find("Game Manager").GetComponent<GameManager>().GameOver();
        Destroy(this.gameObject);
    }
}
