/*
 * Enemy that weaves with vertical speed cos(x/2) and, on its first melee attack, damages every
 * touching structure at once, then destroys itself.
 */
using UnityEngine;


public class Kamikaze : Enemy {
	
	float axe = 0;

	void Start()
	{
		rb = GetComponent<Rigidbody2D>();
		axe = transform.position.y;
		turnX = Random.Range(2.0f, 9.0f);
	}

	protected override void Attack(){
		foreach(Structure str in structColide){
			str.Damage(this.damage);
		}
		for(int i = structColide.Count - 1; i >= 0;i--)
			if(structColide[i] == null)
				structColide.RemoveAt(i);
		
		this.Destroy();
	}

	protected override void Move(){
		rb.velocity = Vector2.right * speed + Vector2.up * (Mathf.Cos(transform.position.x / 2.0f));
	}
}
