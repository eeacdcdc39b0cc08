/*
 * Drives a 2D enemy each unpaused frame: set velocity, run the subclass hook, count down melee,
 * then face the velocity; pausing zeroes velocity. Structures touched are queued in structColide
 * and attacks hit the first. Health at zero or below calls Destroy, which reports score before
 * removing the object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Enemy : MonoBehaviour {
	public int value = 10;
	public int timerAttck = 40;
	public AudioSource atkSound;
	public int currentTimer = 20;
	public int damage = 3;
	public int health = 10;
	public float speed = 1.0f;

	protected Rigidbody2D rb;
	protected float turnX;

	protected List<Structure> structColide = new List<Structure> ();

	private void Start()
	{
		rb = GetComponent<Rigidbody2D>();
		turnX = Random.Range(2.0f, 7.0f);
	}

	private void Update() {
		if(!GameManager.gamePaused){
			Move();
			SpecialAction();
			MeleeAction();
			if(rb.velocity != Vector2.zero){
				float angle = Vector2.Angle(Vector2.right, rb.velocity);
				// Vector2.Angle is unsigned (0–180); remapping upward velocities makes the final
				// rotation signed, e.g. velocity (0,1) gives 270, then -270, i.e. 90 degrees.
				if(Vector3.Cross(Vector2.right, rb.velocity).z > 0) angle = 360 - angle;
		
				transform.rotation = Quaternion.Euler(0, 0, -angle);
			}
		}else
		rb.velocity = Vector2.zero;
	}
	
	public virtual void Destroy(){
		if(GameObject.Find("Game Manager") != null)
			GameObject.Find("Game Manager").GetComponent<GameManager>().AddScore(this);
		Destroy(this.gameObject);
	}

	

	protected virtual void Move(){
		// Past the random turnX, or past x=2 above y=0, it steers toward the fixed point (7.67,
		// 0.36); otherwise it goes straight right.
		if((transform.position.x > 2.0f && transform.position.y > 0.0f) 
		|| transform.position.x > turnX)
			rb.velocity = ((new Vector3(7.67f,0.36f,0) - transform.position).normalized) * speed;
		else
			rb.velocity = Vector2.right * speed;
	}

	protected virtual void SpecialAction(){

	}

	protected virtual void MeleeAction(){
		if(structColide.Count != 0){
			currentTimer --;
			if(currentTimer == 0){
				Attack();
				currentTimer = timerAttck;					
			}
		}
	}

	protected virtual void Attack(){
		if(atkSound != null)
			atkSound.Play();
		// A destroyed structure compares equal to null, so it is dropped and this swing does
		// nothing.
		if(structColide[0] == null){
			structColide.RemoveAt(0);
			return;
		}
		structColide[0].Damage(this.damage);
	}

	void OnCollisionEnter2D(Collision2D col){
		Structure str = col.collider.gameObject.GetComponent<Structure>();
		if(str != null)
		{
			structColide.Add(str);
		}
	}

	void OnCollisionExit2D(Collision2D col){
		Structure str = col.collider.gameObject.GetComponent<Structure>();
		if(str != null)
		{
			structColide.Remove(str);
		}
	}

	public virtual void Damage(int damages){
		health -= damages;
		if(health <= 0){
			Destroy();
		}
	}
}
