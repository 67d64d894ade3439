/*
 * Plays a random footstep clip each time the object has moved more than 2.5 units from where the
 * last step sounded, and disables itself at start when sound is off.
 */
using UnityEngine;

public class PlayerWalkSound : MonoBehaviour {
	public AudioClip[] audioClip;
	private Transform selfTrans;
	private AudioSource audioSource;
	private Vector3 lastPos;
	private int randomClip;

	void Start () {
		if (!DataBase.dataBaseScript.sound) {
			enabled = false;
		}
		selfTrans = transform;
		audioSource = GetComponent<AudioSource> ();
		lastPos = selfTrans.position;
	}
	
	void Update () {
		if (Vector3.Distance (selfTrans.position, lastPos) > 2.5f) {
			randomClip = Random.Range (0, audioClip.Length);
			audioSource.clip = audioClip [randomClip];
			audioSource.Play ();
			lastPos = selfTrans.position;
		}
	}
}
