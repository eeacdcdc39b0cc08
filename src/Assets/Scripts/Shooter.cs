/*
 * Enemy that fires a bullet every timerAttck frames unless a raycast ahead hits an Enemy-tagged
 * collider.
 */
using UnityEngine;

public class Shooter : Enemy {
	[SerializeField]
	private Bullet bullet;

	[SerializeField]
	private AudioSource shootSound;

	protected override void SpecialAction(){
		// MeleeAction also decrements currentTimer, so while touching a structure it drops twice
		// per frame.
		if(currentTimer <= 0){
			RaycastHit2D hit = Physics2D.Raycast(new Vector2(transform.position.x, transform.position.y) + rb.velocity, rb.velocity);
			if(hit.collider == null || hit.collider.tag != "Enemy"){
				shootSound.Play();
				Bullet shoot = Instantiate(bullet,  transform.position +  transform.right * 0.6f, transform.rotation, transform);
				shoot.transform.Rotate(new Vector3(0.0f, 0.0f, 180.0f));
				shoot.strength = 5;
				shoot.speed = 3.0f;
				shoot.mode = 1;
			}
			currentTimer = timerAttck;
		}
		currentTimer--;
	}
}
