/*
 * Animator helpers: one clears the addScore bool, and the other writes GameManager's current score
 * into the TextMesh.
 */
using UnityEngine;

public class ScoreAnimation : MonoBehaviour {
	

	public void StopAnimation()
	{
		GetComponent<Animator> ().SetBool ("addScore", false);
	}
	
	public void UpdateScore()
	{
		GetComponent<TextMesh> ().text = GameManager.instance.score +"";
	}
}
