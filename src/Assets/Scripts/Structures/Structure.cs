/*
 * Base for destructible buildings: Damage lowers health, picks one of four destructionStates
 * sprites from the remaining health fraction, and calls the overridable Destroy at zero or below;
 * Repair restores full health and the first sprite.
 */
using UnityEngine;

public class Structure : MonoBehaviour
{
    public Sprite[] destructionStates;
    public int maxHealth = 10;
    public int health = 10;

    public void Damage (int damage) {
        HitSpecialEffect();
        health -= damage;
        if (health <= 0) Destroy();
        else {
            // E.g. 4 of 10 health is 0.4, which shows destructionStates[2]; anything above 0.75
            // shows the intact sprite.
            float hp = (float) health/ maxHealth;
            if (hp <= .25f) GetComponent<SpriteRenderer>().sprite = destructionStates[3];
            else if (hp <= .5f) GetComponent<SpriteRenderer>().sprite = destructionStates[2];
            else if (hp <= .75f) GetComponent<SpriteRenderer>().sprite = destructionStates[1];
            else GetComponent<SpriteRenderer>().sprite = destructionStates[0];
        }
    }

    public virtual void HitSpecialEffect () {
    }

    public void Repair () {
        GetComponent<SpriteRenderer>().sprite = destructionStates[0]; 
        health = maxHealth;
    }

    public virtual void Destroy () {
        Destroy(gameObject);
    }

    void OnTriggerEnter2D (Collider2D col) {
        if (col.tag == "Box") {
        }
    }
}
