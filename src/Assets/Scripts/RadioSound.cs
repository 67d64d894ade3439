/*
 * Plays radio chatter and command voice lines through one AudioSource, picking a random clip from
 * the matching array, and limits repeats with flags that coroutines reset. Report and Move each
 * have their own one-second cooldown. The four command methods share one two-second broadcast
 * cooldown, so one command line blocks the others until it expires. Every entry point returns at
 * once when sound is disabled. Start stores the instance in the static field, so callers reach it
 * through that field once Start has run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RadioSound : MonoBehaviour {
	public static RadioSound radioSound;
	public AudioClip telePort;
	public AudioClip[] radioReport;
	public AudioClip[] radioMove;
	public AudioClip[] cmdTeleport;
	public AudioClip[] cmdStandby;
	public AudioClip[] cmdCD;
	public AudioClip[] cmdNotEnough;
	private AudioSource audioSource;
	private bool radioReportCD;
	private bool radioMoveCD;
	private bool broadCastCD;
	private int clip;

	void Start () {
		radioSound = this;
		audioSource = GetComponent<AudioSource> ();
	}

	/// <summary>
	/// Skips silently, rather than queueing, when the list is empty or the one-second cooldown is
	/// active.
	/// </summary>
	public void Report () {
		if (!DataBase.dataBaseScript.sound) {
			return;
		}
		if (radioReport.Length > 0 && !radioReportCD) {
			int clip = Random.Range (0, radioReport.Length);
			audioSource.PlayOneShot (radioReport [clip]);
			radioReportCD = true;
			StartCoroutine ("RadioReportOn");
		}
	}

	public void Move () {
		if (!DataBase.dataBaseScript.sound) {
			return;
		}
		if (radioMove.Length > 0 && !radioMoveCD) {
			int clip = Random.Range (0, radioMove.Length);
			audioSource.PlayOneShot (radioMove [clip]);
			radioMoveCD = true;
			StartCoroutine ("RadioMoveOn");
		}
	}

	private IEnumerator RadioReportOn () {
		yield return new WaitForSeconds (1f);
		radioReportCD = false;
	}

	private IEnumerator RadioMoveOn () {
		yield return new WaitForSeconds (1f);
		radioMoveCD = false;
	}

	/// <summary>
	/// The teleport effect clip plays on every call; only the spoken command line is held back by
	/// the shared cooldown.
	/// </summary>
	public void PlayTeleport () {
		if (!DataBase.dataBaseScript.sound) {
			return;
		}
		audioSource.PlayOneShot (telePort);
		if (!broadCastCD) {
			clip = Random.Range (0, cmdTeleport.Length);
			audioSource.PlayOneShot (cmdTeleport [clip]);
			broadCastCD = true;
			StartCoroutine ("BroadcastCD");
		}
	}

	public void PlayStandby () {
		if (!DataBase.dataBaseScript.sound) {
			return;
		}
		if (!broadCastCD) {
			clip = Random.Range (0, cmdStandby.Length);
			audioSource.PlayOneShot (cmdStandby [clip]);
			broadCastCD = true;
			StartCoroutine ("BroadcastCD");
		}
	}

	public void PlayCD () {
		if (!DataBase.dataBaseScript.sound) {
			return;
		}
		if (!broadCastCD) {
			clip = Random.Range (0, cmdCD.Length);
			audioSource.PlayOneShot (cmdCD [clip]);
			broadCastCD = true;
			StartCoroutine ("BroadcastCD");
		}
	}

	public void PlayNotEnough () {
		if (!DataBase.dataBaseScript.sound) {
			return;
		}
		if (!broadCastCD) {
			clip = Random.Range (0, cmdNotEnough.Length);
			audioSource.PlayOneShot (cmdNotEnough [clip]);
			broadCastCD = true;
			StartCoroutine ("BroadcastCD");
		}
	}

	private IEnumerator BroadcastCD () {
		yield return new WaitForSeconds (2f);
		broadCastCD = false;
	}
}
