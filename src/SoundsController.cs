/*
 * Holds the game's audio sources so other scripts can play them through the static instance, which
 * each Awake overwrites with itself.
 */
using UnityEngine;

public class SoundsController : MonoBehaviour {
	
	public AudioSource click_Sound;

	public AudioSource crash_Sound;

	public AudioSource fallOnGrounds_Sound;
	
	public AudioSource fun_Sound;

	public AudioSource getPoint_Sound;

	public AudioSource jump_Sound;
	
	public AudioSource success_Sound;
	
	public static SoundsController instance;

	void Awake()
	{
		instance = this;
	}
	
	void Start () {
	
	}
	
	void Update () {
	
	}
}
