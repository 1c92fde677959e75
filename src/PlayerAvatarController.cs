/*
 * Lays out a carousel of avatar items, decides which avatars are unlocked and gives the
 * shield-time bonus of the saved avatar. Start calls SetStartPositionSelectItems, which puts the
 * saved avatar in the center slot, its neighbours in the left and right slots, and parks every
 * other item to the right. MoveRight and MoveLeft shift the selection by one and tween up to three
 * items into the left, center and right slots over 0.6 seconds. Unlock checks compare saved stats
 * from GameStatesSave against the static thresholds below.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerAvatarController : MonoBehaviour {
	/// <summary>
	/// Set in Awake so other scripts can reach the controller once the scene has loaded.
	/// </summary>
	public static PlayerAvatarController instance;
	public List<SelectItem > selectItems;
	public Transform viewPositionCenter;
	public Transform viewPositionleft;
	public Transform viewPositionright;
	public SelectItem currentShowingSelectItem;
	
	/// <summary>
	/// Unlock thresholds for avatars 1 to 5, read by the isEnableAvatar methods.
	/// </summary>
	public static int AVATAR_CONDISTION_01 = 10;
	public static int AVATAR_CONDISTION_02 = 10;
	public static int AVATAR_CONDISTION_03 = 15;
	public static int AVATAR_CONDISTION_04 = 20;
	public static int AVATAR_CONDISTION_05 = 25;
	
	/// <summary>
	/// Bonus percentages for avatars 1 to 5; BOUNS_SHIELD_TIME divides them by 100.
	/// </summary>
	public static float BOUNS_AVATAR_01 = 5f;
	public static float BOUNS_AVATAR_02 = 10f;
	public static float BOUNS_AVATAR_03 = 20f;
	public static float BOUNS_AVATAR_04 = 40f;
	public static float BOUNS_AVATAR_05 = 100f;

	/// <summary>
	/// Maps the saved avatar index to a fraction, so index 3 gives 20/100 = 0.2; index 0 or any
	/// index outside 1 to 5 returns 0.
	/// </summary>
	public static float BOUNS_SHIELD_TIME()
	{
		int index = GameStatesSave.GetAvatarIndex();
		float returnResult = 0;
		if(index == 1)
		{
			returnResult = BOUNS_AVATAR_01/100f;
		}
		else if(index == 2)
		{
			returnResult = BOUNS_AVATAR_02/100f;
		}
		else if(index == 3)
		{
			returnResult = BOUNS_AVATAR_03/100f;
		}
		else if(index == 4)
		{
			returnResult = BOUNS_AVATAR_04/100f;
		}
		else if(index == 5)
		{
			returnResult = BOUNS_AVATAR_05/100f;
		}
		return returnResult;
	}

	void MoveRight( )
	{
		Debug.Log("MoveLeft");
		// The guard reads the item's own index field while the step below uses its list position,
		// so it relies on each item's index matching its place in selectItems.
		if(currentShowingSelectItem.index >= selectItems.Count - 1 )
		{
			return;
		}
		int index = selectItems.IndexOf(currentShowingSelectItem );
		currentShowingSelectItem = selectItems[index + 1];
		float inTime = 0.6f;
		// The old center goes to the left slot, the next item to the center and the one after it
		// to the right. Every other item, including the one that was on the left, is placed at
		// once 20 units right of the right slot.
		for(int i = 0; i < selectItems.Count; i ++)
		{
			if(i == index)
			{
				sTween.moveTo(selectItems[i].gameObject,inTime,0f,viewPositionleft.localPosition);
				sTween.scaleTo(selectItems[i].gameObject, inTime, 0f, viewPositionleft.localScale);
				sTween.rotateTo(selectItems[i].gameObject, inTime, 0f, viewPositionleft.localRotation.eulerAngles);
			}
			else if(i == index + 1)
			{
				sTween.moveTo(selectItems[i].gameObject, inTime, 0f, viewPositionCenter.localPosition);
				sTween.scaleTo(selectItems[i].gameObject, inTime, 0f, viewPositionCenter.localScale);
				sTween.rotateTo(selectItems[i].gameObject, inTime, 0f, viewPositionCenter.localRotation.eulerAngles);
			}
			else if(i == index + 2 )
			{
				sTween.moveTo(selectItems[i].gameObject, inTime, 0f, viewPositionright.localPosition);
				sTween.scaleTo(selectItems[i].gameObject, inTime, 0f, viewPositionright.localScale);
				sTween.rotateTo(selectItems[i].gameObject, inTime, 0f, viewPositionright.localRotation.eulerAngles);
			}
			else
			{
				selectItems[i].transform.position = viewPositionright.position + Vector3.right * 20;
				selectItems[i].transform.localScale = viewPositionright.localScale;
				selectItems[i].transform.localRotation = viewPositionright.localRotation;
			}
		}
	}

	void MoveLeft( )
	{
		Debug.Log("Right");
		// Mirror of MoveRight: it stops at the first item and shifts items toward the right slot.
		if(currentShowingSelectItem.index <= 0 )
		{
			return;
		}
		int index = selectItems.IndexOf(currentShowingSelectItem );
		currentShowingSelectItem = selectItems[index - 1];

		float inTime = 0.6f;
		for(int i = 0; i < selectItems.Count; i ++)
		{
			if(i == index)
			{
				sTween.moveTo(selectItems[i].gameObject, inTime, 0f, viewPositionright.localPosition);
				sTween.scaleTo(selectItems[i].gameObject, inTime, 0f, viewPositionright.localScale);
				sTween.rotateTo(selectItems[i].gameObject, inTime, 0f, viewPositionright.localRotation.eulerAngles);
			}
			else if(i == index - 1)
			{
				sTween.moveTo(selectItems[i].gameObject, inTime, 0f, viewPositionCenter.localPosition);
				sTween.scaleTo(selectItems[i].gameObject, inTime, 0f, viewPositionCenter.localScale);
				sTween.rotateTo(selectItems[i].gameObject, inTime, 0f, viewPositionCenter.localRotation.eulerAngles);
			}
			else if(i == index - 2 )
			{
				sTween.moveTo(selectItems[i].gameObject, inTime, 0f, viewPositionleft.localPosition);
				sTween.scaleTo(selectItems[i].gameObject, inTime, 0f, viewPositionleft.localScale);
				sTween.rotateTo(selectItems[i].gameObject, inTime, 0f, viewPositionleft.localRotation.eulerAngles);
			}
			else
			{
				selectItems[i].transform.position = viewPositionright.position + Vector3.right * 20;
				selectItems[i].transform.localScale = viewPositionright.localScale;
				selectItems[i].transform.localRotation = viewPositionright.localRotation;
			}
		}
	}

	/// <summary>
	/// Setting instance here, before any Start runs, lets other scripts reach it during their own
	/// Start.
	/// </summary>
	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		SetStartPositionSelectItems();
	}

	void Update () {

	}

	public void SetStartPositionSelectItems(){
		int index = GameStatesSave.GetAvatarIndex();
		// The saved index is used directly as a list position, so it must lie between 0 and Count
		// - 1. On a fresh save this puts item 0 in the center, with nothing on the left.
		currentShowingSelectItem = selectItems[index];
		for(int i = 0; i < selectItems.Count; i ++)
		{
			if(i == index)
			{
				selectItems[i].transform.position = viewPositionCenter.position;
				selectItems[i].transform.localScale = viewPositionCenter.localScale;
				selectItems[i].transform.localRotation = viewPositionCenter.localRotation;
			}
			else if(i == index -1)
			{
				selectItems[i].transform.position = viewPositionleft.position;
				selectItems[i].transform.localScale = viewPositionleft.localScale;
				selectItems[i].transform.localRotation = viewPositionleft.localRotation;
			}
			else if(i == index +1)
			{
				selectItems[i].transform.position = viewPositionright.position;
				selectItems[i].transform.localScale = viewPositionright.localScale;
				selectItems[i].transform.localRotation = viewPositionright.localRotation;
			}
			else
			{
				// Items more than one place from the center are parked off to the right without a
				// tween.
				selectItems[i].transform.position = viewPositionright.position + Vector3.right * 20;
				selectItems[i].transform.localScale = viewPositionright.localScale;
				selectItems[i].transform.localRotation = viewPositionright.localRotation;
			}
		}
	}

	public void UpdateStateSelectItems()
	{
		// Each item refreshes itself, for example after an unlock state has changed.
		foreach (SelectItem selectItem in selectItems) {
			selectItem.UpdateItem();
		}
	}

	/// <summary>
	/// Avatar 0 is always unlocked, avatars 1 to 5 use their own checks and any other index counts
	/// as locked.
	/// </summary>
	public static bool GetStateAvatar(int index )
	{
		bool returnResult = false;
		switch(index)
		{
		case 0:
			returnResult = true;
			break;
		case 1:
			returnResult = isEnableAvatar01();
			break;
		case 2:
			returnResult = isEnableAvatar02();
			break;
		case 3:
			returnResult = isEnableAvatar03();
			break;
		case 4:
			returnResult = isEnableAvatar04();
			break;
		case 5:
			returnResult = isEnableAvatar05();
			break;
		default:
			returnResult = false;
			break;
		}
		return returnResult;
	}

	static bool isEnableAvatar01()
	{
		// Avatar 1 unlocks once the saved high score reaches 10.
		return GameStatesSave.GetHighScore () >= AVATAR_CONDISTION_01;
	}
	
	static bool isEnableAvatar02()
	{
		// Avatar 2 unlocks once the saved Facebook share count reaches 10.
		return GameStatesSave.GetTimeShareFaceBook() >= AVATAR_CONDISTION_02;
	}

	static bool isEnableAvatar03()
	{
		// Avatars 3 to 5 share one rule: the saved count for a score threshold (50, 100, 200) must
		// reach 15, 20 or 25.
		return GameStatesSave.GetTimeScoreMoreThanCondistion(50) >= AVATAR_CONDISTION_03;
	}

	static bool isEnableAvatar04()
	{
		return GameStatesSave.GetTimeScoreMoreThanCondistion(100) >= AVATAR_CONDISTION_04;
	}

	static bool isEnableAvatar05()
	{
		return GameStatesSave.GetTimeScoreMoreThanCondistion(200) >= AVATAR_CONDISTION_05;
	}
}

/// <summary>
/// Serializable, so Unity can store and edit its fields in the Inspector.
/// </summary>
[System.Serializable]
public class AvatarProperties
{
	public string requirementText;
	public AvatarState state;
}
