/*
 * A mountable gun driven by whichever PlayerController sits on it. While mounted, that player's
 * Update calls TurretControl each frame: Action starts or stops shooting, Cancel dismounts, and
 * keys or pad shoulder buttons turn the cannon one degree per frame. PressShoot then spawns
 * bullets while ammunition lasts and the cooldown, lowered in Update, is zero. Boxes refill
 * ammunition through Reload, and the overridden Destroy passes the explosion to the Game Manager.
 */
using UnityEngine;

public class Turret : Structure
{
    [SerializeField] AudioSource[] sounds;
    [SerializeField] Bullet bullet;
    [SerializeField] GameObject canon;
    [SerializeField] AudioSource reloadSound;
    [SerializeField] AudioSource destroySound;
    public PlayerController player;
    public GameObject showAmmo;
    public int munitionType = 0;
    public int munitionCount = 0;
    public int maxMunitionCount = 0;
    public int shootingInterval = 50;
    private int intervalCounter = 0;
    private Factory factory;
    private bool shooting = false;
    void Start()
    {
        factory = GameObject.Find("Factory").GetComponent<Factory>();
    }

    void Update()
    {
        // The ammo bar's x scale is the fill fraction, e.g. 250 of 500 gives 0.5.
        showAmmo.transform.localScale = new Vector3((float) munitionCount/ maxMunitionCount, 1, 1);

        if (intervalCounter > 0) {
            intervalCounter --;
        }
    }

    void StartShootingSound() {
        switch (munitionType) {
            case 1 : break;
            // Type 2 starts two sounds on press; StopShootingSound stops them and plays sounds[2].
            case 2 : sounds[0].Play(); sounds[1].Play(); break;
        }
    }

    public void StopShootingSound() {
        switch (munitionType) {
            case 1 : break;
            case 2 : sounds[0].Stop(); sounds[1].Stop(); sounds[2].Play(); break;
        }
    }

    public void TurretControl () {

        switch(player.playerID) {
            case 0 : 
                // Press and release are handled before the pause check, so releasing the button
                // while paused still stops shooting and its sound.
                if (Input.GetButtonDown("Action P1"))  {
                    StartShootingSound();
                    shooting = true;

                }
                else if (Input.GetButtonUp("Action P1") && shooting) {
                    StopShootingSound();
                    shooting = false;
                } 
                
                if (GameManager.gamePaused) return;

                if (Input.GetButtonDown("Cancel P1"))  {
                    shooting = false;
                    // Dismount clears player, so the null check below skips facing and firing for
                    // this frame.
                    player.Dismount();
                }
                if (Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.Joystick1Button4)) {
                    canon.transform.Rotate(new Vector3(0, 0, 1));
                } else if (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.Joystick1Button5)) {
                    canon.transform.Rotate(new Vector3(0, 0, -1));
                }
                break;
            
            case 1 : 
                if (Input.GetButtonDown("Action P2"))  {
                    StartShootingSound();
                    shooting = true;
                } else if (Input.GetButtonUp("Action P2") && shooting) {
                    StopShootingSound();
                    shooting = false;
                } 

                if (GameManager.gamePaused) return;

                if (Input.GetButtonDown("Cancel P2"))  {
                    shooting = false;
                    player.Dismount();
                }
                if (Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.Joystick2Button4)) {
                    canon.transform.Rotate(new Vector3(0, 0, 1));
                } else if (Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.Joystick2Button5)) {
                    canon.transform.Rotate(new Vector3(0, 0, -1));
                }
                break;
                
        }
        // The mounted player turns with the cannon and keeps that facing after dismounting.
        if (player != null) {
            player.transform.rotation = canon.transform.rotation;
            if (shooting) PressShoot();

        }
    }

    protected void PressShoot() {
        if (munitionCount > 0 && intervalCounter == 0) {
            intervalCounter = shootingInterval;
            // The bullet starts one unit along the cannon's -right axis and is parented to the
            // turret.
            Bullet instance = Instantiate(bullet, transform.position - canon.transform.right * 1f, canon.transform.rotation, transform);
            munitionCount --;
            if (munitionType == 0) {
                // Random.Range with ints excludes 5, so type 0 picks among sounds[0] to sounds[4].
                sounds[Random.Range(0, 5)].Play();
            } else if (munitionType == 1) {
                sounds[0].Play();
                // For type 1 the bullet prefab must be a Missile, or this cast throws.
                Missile mInstance = (Missile) instance;
                mInstance.explodSound = sounds[2];
                mInstance.trajectSound = sounds[1];
            }
        } 
        // Empty ammunition ends shooting, even when no shot was fired on this call.
        if (munitionCount == 0) {
            shooting = false;
            StopShootingSound();
        }
    }

    public void Reload (int qty) {
        reloadSound.Play();
        // Clamped to maxMunitionCount: 300 plus 500 with a maximum of 500 stays at 500.
        munitionCount += qty; 
        munitionCount = Mathf.Min(munitionCount, maxMunitionCount);
    }
    
    public override void Destroy () {
        showAmmo.transform.parent.gameObject.SetActive(false);
        GameManager gmScript = GameObject.Find("Game Manager").GetComponent<GameManager>();
        // The explosion coroutine runs on the Game Manager, because a coroutine stops when its
        // owner is destroyed, as this object is two lines later.
        gmScript.StartCoroutine(gmScript.ExplosionAnimation(transform.position));
        if (player != null) player.Dismount(); 
        Destroy(gameObject);
    }

    void OnTriggerEnter2D (Collider2D col) {
        if (col.tag == "Player") col.GetComponent<PlayerController>().CanMount(this);
    }

    void OnTriggerExit2D (Collider2D col) {
        // Leaving withdraws the offer by passing null to CanMount.
        if (col.tag == "Player") col.GetComponent<PlayerController>().CanMount(null);
    }
}
