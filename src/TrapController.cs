/*
 * Recycles a trap: once it is 6.5 units below the player, it requests a new trap above and
 * destroys itself.
 */
using UnityEngine;

public class TrapController : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
		HideMySelft ();

	}

	void HideMySelft()
	{
		if(transform.position.y < PlayerController.instance.transform.position.y - 6.5f)
		{
			TrapCreator.instance.CreatorNewTrap ();

			Destroy(gameObject);
		}
	}
}
