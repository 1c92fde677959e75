/*
 * Shows one avatar slot in one of three states (selected, selectable or locked) by toggling its
 * buttons and texts. The state comes from PlayerAvatarController.GetStateAvatar for this index and
 * from the saved avatar index. A locked slot also shows its progress toward the unlock condition.
 */
using UnityEngine;

public class SelectItem : MonoBehaviour {
	public int index;

	[SerializeField]
	Transform selectBtn;

	[SerializeField]
	Transform selectedBtn;
	
	[SerializeField]
	Transform lockBtn;
	
	[SerializeField]
	Transform requirementTxt;

	[SerializeField]
	TextMesh stateCondistionTxt;
	
	[SerializeField]
	PlayerAvatar avatar;
	
	void Start()
	{
		UpdateItem();
	}
	
	void SelectBtn()
	{
		// After saving the index, PlayerAvatarController is asked to update the select items, so
		// their states reflect the new choice.
		GameStatesSave.UpdateAvatarIndex(index);

		PlayerAvatarController.instance.UpdateStateSelectItems();
	}
	
	public void UpdateItem()
	{
		if (PlayerAvatarController.GetStateAvatar (index)) {
			if (GameStatesSave.GetAvatarIndex () == index) {
				SetStateIsSelected ();
			} else {
				SetStateIsCanSelect ();
			}
		} else {
			SetStateIsLock();
		}
	}

	void SetStateIsSelected()
	{
		selectedBtn.gameObject.SetActive (true);
		selectBtn.gameObject.SetActive (false);
		lockBtn.gameObject.SetActive (false);
		requirementTxt.gameObject.SetActive (false);
		stateCondistionTxt.gameObject.SetActive (false);
	}

	void SetStateIsCanSelect()
	{
		selectedBtn.gameObject.SetActive (false);
		selectBtn.gameObject.SetActive (true);
		lockBtn.gameObject.SetActive (false);
		requirementTxt.gameObject.SetActive (false);
		stateCondistionTxt.gameObject.SetActive (false);
	}

	void SetStateIsLock()
	{
		selectedBtn.gameObject.SetActive (false);
		selectBtn.gameObject.SetActive (false);
		lockBtn.gameObject.SetActive (true);
		requirementTxt.gameObject.SetActive (true);
		stateCondistionTxt.gameObject.SetActive (true);

		UpdateStateCondistionTxt ();
	}

	void UpdateStateCondistionTxt()
	{
		// Progress reads "(current/required)". Index 1 uses the high score, 2 the share count, and
		// 3 to 5 what GetTimeScoreMoreThanCondistion returns for 50, 100 and 200. A high score of
		// 12 shows "(12/" followed by AVATAR_CONDISTION_01 and ")". Any other index leaves the
		// text unchanged.
		switch (index) {
		case 1:
			stateCondistionTxt.text = "(" + GameStatesSave.GetHighScore() + "/" + PlayerAvatarController.AVATAR_CONDISTION_01 +")" ;
				break;
		case 2:
			stateCondistionTxt.text = "(" + GameStatesSave.GetTimeShareFaceBook() + "/" + PlayerAvatarController.AVATAR_CONDISTION_02 +")" ;
			break;
		case 3:
			stateCondistionTxt.text = "(" + GameStatesSave.GetTimeScoreMoreThanCondistion(50) + "/" + PlayerAvatarController.AVATAR_CONDISTION_03 +")" ;
			break;
		case 4:
			stateCondistionTxt.text = "(" + GameStatesSave.GetTimeScoreMoreThanCondistion(100) + "/" + PlayerAvatarController.AVATAR_CONDISTION_04 +")" ;
			break;
		case 5:
			stateCondistionTxt.text = "(" + GameStatesSave.GetTimeScoreMoreThanCondistion(200) + "/" + PlayerAvatarController.AVATAR_CONDISTION_05 +")" ;
			break;		
		}
	}	
	
	void Update()
	{
		
	}
}
