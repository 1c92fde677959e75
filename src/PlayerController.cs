/*
 * Drives the player each frame: it lifts the player on taps, keeps the camera and ground object
 * following upward, ends the game on a fall or a hammer hit, and runs a timed shield. Update calls
 * the camera, ground, limit and animation steps in that order, and each step reads
 * GameManager.instance.state. Because the camera moves first, the fall limit is checked against
 * the camera's new position. Trigger contacts are matched by substrings of the other object's
 * name. Awake publishes the static instance that other scripts use.
 */
using UnityEngine;
using System.Collections;

public class PlayerController : MonoBehaviour {
	
	public Camera myCam;

	public Transform groundObj;

	public Rigidbody2D playerRigidbody;

	public bool hitedGroundWhenGameOvered;

	public static PlayerController instance;

	public Transform[] bubleObjs;

	public Transform positionCreateBubble;
	
	void Awake () {
		instance = this;
	}

	Animator myAnimator;

	public Transform shield_bubble;

	public PlayerAvatar myAvatar;

	void Start()
	{
		SetCurrentAvatar();
	}

	void SetCurrentAvatar()
	{
		int index = GameStatesSave.GetAvatarIndex();
		
		myAvatar.SetAvatar(index);
		
		myAnimator = myAvatar.GetAnimator(index);
	}

	void Update()
	{
		FixPositionCamera();

		FixGroundPosition();

		CheckLimitPositionWhenPlaying();

		ChangeAnimation();

		if (GameManager.instance.state == GameManager.GameStates.playing)
		{
			if (isShield_bubble)
			{
				if (!isShieldBeginStoped)
				{
				// While the shield is active and not yet in its closing phase, upward velocity is
				// reset every frame to 9.64 × 2.5 = 24.1.
				playerRigidbody.velocity = Vector2.up*force * forceWhenShield;
				}
			}

		}

	}

	void CreateBuble()
	{

		if (bubleObjs.Length <= 0 || positionCreateBubble == null)
			return;

		int index = Random.Range (0, bubleObjs.Length);

		Transform newBuble = Instantiate (bubleObjs [index]);

		newBuble.position = positionCreateBubble.position;
	}

	void ChangeAnimation()
	{
		if (myAnimator == null)
			return;

			// State 1 is set while rising at 0.01 or more, and state 0 otherwise, including at
			// rest.
			if (GetComponent<Rigidbody2D>().velocity.y >= 0.01f)
				myAnimator.SetInteger ("state", 1);
			else 
				myAnimator.SetInteger ("state", 0);

	}

	void CheckLimitPositionWhenPlaying()
	{
		if (GameManager.instance.state == GameManager.GameStates.playing) {
			// The camera only rises, so a falling player drops away from it: with the camera at y
			// 12.4 and groundDistance 6.5, any player y below 5.9 ends the game.
			if (transform.position.y < myCam.transform.position.y - groundDistance) {
				MakeGameOverWhenHitGround();
			}
		}
	}

	void FixGroundPosition()
	{
		if (GameManager.instance.state == GameManager.GameStates.playing) {
			// Lerp with t = 1 lands exactly on the target, so this is a snap that keeps the ground
			// at most 12 units under the camera and never moves it down.
			if (groundObj.transform.position.y < myCam.transform.position.y - 12f) {

				Vector3 temPos = groundObj.transform.position;
				
				groundObj.transform.position = Vector3.Lerp (
					groundObj.transform.position,
					new Vector3 (temPos.x, (myCam.transform.position - Vector3.up * 12f).y, temPos.z),
					1f);
			}
		}
	}

	void FixPositionCamera()
	{
		if (GameManager.instance.state == GameManager.GameStates.playing) {
			// This step only raises the camera, snapping it to 2.4 above the player: a player at
			// 10 with the camera at 11 moves the camera to 12.4.
			if (myCam.transform.position.y  < transform.position.y + 2.4f) {

				Vector3 temPos = myCam.transform.position;

				myCam.transform.position = Vector3.Lerp (
					myCam.transform.position,
					new Vector3 (temPos.x, (transform.position + Vector3.up * 2.4f).y, temPos.z),
					1f);
			}
		}
		else if(GameManager.instance.state == GameManager.GameStates.gameover){

            if (GameUI.instance.GetCameraStateEffectIsRuning())
                return;

            Vector3 temPos = myCam.transform.position;
		
			// Before the ground contact the camera follows the falling player; after it, the
			// camera holds at a fixed offset above the ground object.
			if(!hitedGroundWhenGameOvered){
				
				myCam.transform.position = Vector3.Lerp (
					myCam.transform.position,
					new Vector3 (temPos.x, (transform.position + Vector3.up * camOfsetWhenGameOverHitGround).y, temPos.z), 
					1f);
			}
			else{
				
				myCam.transform.position = Vector3.Lerp (
					myCam.transform.position,
					new Vector3 (temPos.x, (groundObj.transform.position + Vector3.up * camOfsetWhenGameOverHitHammer).y, temPos.z), 
					1f);
			}
			
		}
	}

	void SetHumanIsActiveOrNot()
	{
		playerRigidbody.isKinematic = !GameStateIsPlayingOrGameOver();
	}

	public float force = 9.64f;
	public float groundDistance = 6.5f;

	public float camOfsetWhenGameOverHitGround = 3.653544f;
	public float camOfsetWhenGameOverHitHammer = 5.71f;

	private float forceWhenShield = 2.5f;
	private float deltaForce = 1.2f;
	private float defautShieldTime = 6f;
	public bool isShield_bubble;

	private bool isShieldBeginStoped;

	public void PlayerAddForce()
	{
		if (GameStateIsPlaying()) {

				// A shield gives 24.1, a tap while falling or still gives 9.64 / 1.2 ≈ 8.03, and a
				// tap while already rising gives 9.64.
				if (!isShieldBeginStoped && isShield_bubble)
					playerRigidbody.velocity = Vector2.up*force * forceWhenShield;
				else if ( playerRigidbody.velocity.y <= 0)
					playerRigidbody.velocity = Vector2.up * force / deltaForce;
				else playerRigidbody.velocity = Vector2.up * force;

			SoundsController.instance.jump_Sound.Play();

			CreateBuble();
		}
	}

	bool GameStateIsPlayingOrGameOver()
	{
		return GameManager.instance.state == GameManager.GameStates.playing || GameManager.GameStates.gameover == GameManager.instance.state;
	}

	bool GameStateIsPlaying()
	{
		return (GameManager.GameStates.playing == GameManager.instance.state);
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		// These are separate ifs, so a name containing several keywords triggers every matching
		// branch.
		if (other.gameObject.name.Contains ("hammer")) {
			if(GameManager.instance.state == GameManager.GameStates.playing)
			{
				if(isShield_bubble)
					other.gameObject.SetActive(false);
				else 
					MakeGameOverWhenHitHammer();
			}
		}

		if (other.gameObject.name.Contains ("getpoint")) {
			SoundsController.instance.getPoint_Sound.Play();

			GameManager.instance.GetPoint (1);

			// The pickup is destroyed so it cannot score twice.
			Destroy (other.gameObject);
		}

		if (other.gameObject.name.Contains ("ground")) {
            if(GameManager.instance.state == GameManager.GameStates.gameover ){
				SoundsController.instance.fallOnGrounds_Sound.Play();

				// This flag switches the game-over camera from following the player to the offset
				// above the ground.
				hitedGroundWhenGameOvered = true;
			}
		}

		if (other.gameObject.name.Contains ("shield_bubble")) {
			if(GameManager.instance.state == GameManager.GameStates.playing){

				ActiveShield_bubble();

			}
		}

	}

	void ActiveShield_bubble()
	{
		// A new shield restarts the timer: the earlier one's countdown and flicker stop here.
		StopAllCoroutines();
		isShieldBeginStoped = false;
		shield_bubble.gameObject.SetActive(true);
		isShield_bubble = true;

		// Duration scales with the avatar bonus: a bonus of 0.5 gives 6 × 1.5 = 9 seconds.
		float time = defautShieldTime * (1+PlayerAvatarController.BOUNS_SHIELD_TIME());

		StartCoroutine( DisActiveShield_bubble(time));
	
	}

	private IEnumerator DisActiveShield_bubble(float delay)
	{
		float time = delay;
		while(time > 0)
		{
			time -= Time.deltaTime;
			yield return null;
		}

		// A 3-second flicker then runs in 0.25 s steps, twelve toggles in all. From the fifth step
		// (remaining time 1.75) the upward push stops. isShield_bubble stays true until the end,
		// so hammers are still cleared.
		time = 3;
		bool isShow = false;
		float delta = 0.25f;
		while(time > 0)
		{
			time -= delta;
			shield_bubble.gameObject.SetActive(isShow);
			isShow = !isShow;

			if(time <2 )
			{
				isShieldBeginStoped = true;
			}
			yield return new WaitForSeconds(delta);
		}

		shield_bubble.gameObject.SetActive(false);
		isShield_bubble = false;
		isShieldBeginStoped = false;
			
	}

	void MakeGameOverWhenHitHammer()
	{
		// The player is sent downward at jump speed so it falls toward the ground.
		playerRigidbody.velocity = Vector2.up * force * -1;

		SoundsController.instance.crash_Sound.Play();
		GameManager.instance.GameOver ();
	}

	void MakeGameOverWhenHitGround()
	{
		SoundsController.instance.crash_Sound.Play();
		GameManager.instance.GameOver ();
	}
}
