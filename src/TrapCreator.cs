/*
 * Spawns level objects around the player: traps stacked upward from HighestTrap, shield bubbles,
 * fish every five seconds, and timed waves of bubbles. Each trap requests its replacement through
 * CreatorNewTrap, so every recycled trap adds one above the highest.
 */
using UnityEngine;
using System.Collections;

public class TrapCreator : MonoBehaviour {

	[SerializeField]
	TrapController[] traps;

	[SerializeField]
	Transform shield_bubble;

	[SerializeField]
	Transform[] fishs;

	public TrapController HighestTrap;

	public static TrapCreator instance;

	int timeCreate;

	private float timecountCreateFish = 5;

	public float DistanceBetween2Trap = 7;
	
	void Awake () {
		instance = this;
	}
	
	void Start () {
		// Two of the six values 0 to 5 pass, giving a one-in-three chance of a shield just 0.2
		// above the player at start.
		if (Random.Range (0, 6) < 2) {

			CreateShieldBubble(0.2f);
				}
	}
	
	void Update () {

		timecountCreateFish -= Time.deltaTime;

		if (timecountCreateFish < 0) {

			timecountCreateFish = 5;
		
			CreateFish();
				}
	}

	public void CreatorNewTrap()
	{
		int index = Random.Range (0, traps.Length);

		TrapController newTrap =  Instantiate(traps[index]);

		newTrap.transform.localPosition = HighestTrap.transform.localPosition + Vector3.up * DistanceBetween2Trap;

		HighestTrap = newTrap;

		timeCreate ++;

		// The count passes 7 on the eighth new trap, so a shield bubble is offered once per eight
		// traps, unless the player is already shielded.
		if(timeCreate > 7)
		{
			timeCreate = 0;
			CreateShieldBubble();
		}
		
	}

	public void CreateShieldBubble(float distance = 10f)
	{
		if(PlayerController.instance.isShield_bubble)return;
		
		Transform newShield = Instantiate (shield_bubble);

		newShield.position = PlayerController.instance.transform.position + Vector3.up * distance;
	}

	public void CreateFish()
	{
		if (fishs.Length > 0) {
		
			Transform newFish = Instantiate (fishs [Random.Range (0, fishs.Length)]);

			// Keeps the prefab's x and z and places the fish 7 units above the player.
			newFish.position = new Vector3(newFish.position.x,(PlayerController.instance.transform.position + Vector3.up * 7f).y, newFish.position.z);
				}
	}

	public Transform[] bubleObjs;
	public Transform firstPositionBubble;
	void CreateBuble(Vector3 positionCreateBubble)
	{

		if (bubleObjs.Length <= 0)
			return;
		
		int index = Random.Range (0, bubleObjs.Length);
		
		Transform newBuble = Instantiate (bubleObjs [index]);
		
		newBuble.position = positionCreateBubble;
	}
	
	public void CreateBubles(float delay = 0)
	{
		StartCoroutine (_CreateBubles (delay));
	}
	
	IEnumerator _CreateBubles(float delay)
	{
		yield return new WaitForSeconds (delay);
		
		// This local count is separate from the trap counter field: 25 rounds, 0.18 s apart, of 20
		// bubbles each.
		int timeCreate = 25;
		
		Vector3 pos = firstPositionBubble.position;
		
		float maxX = Mathf.Abs (firstPositionBubble.position.x);
		
		float distant = 0.7f;
		
		while (timeCreate > 0) {
			
			timeCreate --;
			
			yield return new WaitForSeconds(0.18f);
			
			for(int i = 0; i < 20; i++)
			{
				
				pos += Vector3.right * distant;
				
				// pos moves 0.7 right before each bubble and wraps to the start once x passes the
				// start's absolute x. With start x at -3, bubbles go -2.3, -1.6 … 2.6, then -3.
				// The position carries into the next round.
				if(pos.x > maxX)
				{
					pos  = firstPositionBubble.position;
				}
				
				CreateBuble(pos);
			}
				}
	}
}
