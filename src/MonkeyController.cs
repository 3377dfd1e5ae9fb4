/*
 * Drives the player monkey: it runs it to the right while grounded, handles tap-to-jump with one
 * extra air jump, collects bananas and reports falling off the level or reaching a guide through
 * events. Start subscribes ground checks to the GameController's ready phase and input plus
 * physics to its playing phase, and OnDestroy removes those subscriptions. Taps are read in the
 * per-frame update and counted in shouldJump, and the physics update applies them later. This
 * keeps velocity changes inside the fixed step, where the speed caps are applied right after.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class MonkeyController : MonoBehaviour {
	public delegate void MonkeyFallDownHandler();
	public event MonkeyFallDownHandler OnFallDown;
	public delegate void MonkeyReachGuideHandler();
	public event MonkeyReachGuideHandler OnMonkeyReachGuide;
	
	public bool isAddForceJump = false;
	public Transform groundCheck;
	public GameObject whatIsBanana;
	public LayerMask whatIsGround;
	public GameObject whatIsGuide;
	public float vMaxSpeed;
	public float vMinSpeed;
	public float maxSpeedx = 0.5f;
	public float maxSpeedy = 5f;
	public float jumpForcey = 18f;
	public float jumpForcex = 5f;
	public float checkRadius = 0.1f;
	public float gameOverHeight = -3;
	
	private bool doubleJump = true;
	private Collider2D ground;
	private bool grounded;
	private bool walkOut = false;
	
	public AudioClip jumpSound;
	
	private Animator anim;
	
	public GUIText bananaCounter;
	private Counter bananaCount;
	
	private GameController gameController;
	private int shouldJump = 0;
	// Use this for initialization
	void Start () {
		// Both lookups need objects tagged GameController and BananaCounter in the scene when
		// Start runs.
		gameController = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		bananaCount = GameObject.FindWithTag("BananaCounter").GetComponent<Counter>();
		
		anim = GetComponent<Animator>();
		
		gameController.OnReadyUpdate += ReadyUpdate;
		gameController.OnPlayingUpdate += PlayingUpdate;
		gameController.OnPlayingFixedUpdate += PlayingPhysicsUpdate;
	}
	
	void OnDestroy() {
		gameController.OnReadyUpdate -= ReadyUpdate;
		gameController.OnPlayingUpdate -= PlayingUpdate;
		gameController.OnPlayingFixedUpdate -= PlayingPhysicsUpdate;
	}
	
	/// <summary>
	/// Sets vertical speed to jumpForcey plus any upward speed already held, with downward speed
	/// dropped first: vy -3 gives 18 and vy 2 gives 20 with the default force. PlayingPhysicsUpdate
	/// then caps it at maxSpeedy in the same step, so with the defaults the jump leaves at 5. When
	/// isAddForceJump is set, the ground's rigidbody, if it has one, is also pushed down at the
	/// foot point.
	/// </summary>
	void DoJump() {
		if(isAddForceJump) {
			rigidbody2D.velocity = new Vector2(rigidbody2D.velocity.x, ((rigidbody2D.velocity.y < 0)?0:rigidbody2D.velocity.y) + jumpForcey);
			if(ground && ground.attachedRigidbody) {
				ground.attachedRigidbody.AddForceAtPosition(new Vector2(0f, -50), groundCheck.position);
			}
		} else {
			rigidbody2D.velocity = new Vector2(rigidbody2D.velocity.x, ((rigidbody2D.velocity.y < 0)?0:rigidbody2D.velocity.y) + jumpForcey);
		}
		audio.PlayOneShot(jumpSound);
	}

	void CheckIsGround () {
		// walkOut is set on any change of grounded while falling, which includes landing. A jump
		// from the ground clears it again.
		bool wasGround = grounded;
		grounded = (ground = Physics2D.OverlapCircle(groundCheck.position, checkRadius, whatIsGround));
		if(grounded != wasGround) { // ground change now
			if(rigidbody2D.velocity.y < 0) { // jump out
				walkOut = true;				
			}
		}
		anim.SetBool("grounded", grounded);
		anim.SetFloat("vSpeed", rigidbody2D.velocity.y);
		// Touching ground restores the air jump by clearing doubleJump.
		if(grounded) {
			doubleJump = false;
		}
	}
	
	void ReadyUpdate () {
		CheckIsGround();
	}
	void PlayingUpdate () {
		CheckIsGround();
		bool jump = Input.GetKeyDown(KeyCode.Mouse0);
		if (jump) {
			if(grounded) {
				shouldJump++;
				walkOut = false;
			} else if(!doubleJump || walkOut) {
				shouldJump++;
				if(walkOut) {
					walkOut = false;
					doubleJump = false;
				} else {
					doubleJump= true;
				}
			}
		}
		// check falldown
		if(gameObject.transform.position.y < gameOverHeight) {
			// Destroying the monkey triggers OnDestroy, which unsubscribes these handlers from the
			// GameController.
			OnFallDown();
			Destroy(gameObject);
		}
	}
	void PlayingPhysicsUpdate () {
		// Pushes right only while grounded and slower than maxSpeedx, so the monkey keeps running
		// but does not speed up in the air.
		if(rigidbody2D.velocity.x < maxSpeedx && grounded) {
			rigidbody2D.AddForce(new Vector2(10f, 0));
		}
		// do jump
		while(shouldJump > 0) {
			DoJump();
			shouldJump --;
		}
		// check max speed
		if(rigidbody2D.velocity.y > maxSpeedy) {
			rigidbody2D.velocity = new Vector2(rigidbody2D.velocity.x, maxSpeedy);
		}
		if(rigidbody2D.velocity.x > maxSpeedx) {
			rigidbody2D.velocity = new Vector2(maxSpeedx, rigidbody2D.velocity.y);
		}
	}
	void OnTriggerEnter2D(Collider2D other) {
		// Matches objects by the layer of the reference objects, not by the objects themselves.
		// Any object on the banana layer counts and is removed.
		if(other.gameObject.layer == whatIsBanana.layer) {
			bananaCount.Count++;
			Destroy(other.gameObject);
		}
		if(other.gameObject.layer == whatIsGuide.layer) {
			OnMonkeyReachGuide();
		}
	}	
}
