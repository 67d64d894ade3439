/*
 * Draws a networked beam between two synced points; the beam fades out and the server destroys it
 * after 2.5 seconds. On clients with more than two line points, the inner points are spread along
 * the beam and pushed sideways by random offsets that grow each frame, so the beam appears to
 * spread apart.
 */
using UnityEngine;
using UnityEngine.Networking;

public class RailGunLine : NetworkBehaviour {
	[SyncVar]
	public Vector3 startPos;
	[SyncVar]
	public Vector3 endPos;
	public float fadeSpeed = 1f;
	public float maxOffset = 1f;
	public float minOffset;
	private LineRenderer lR;
	private Color colorLR;
	private float randomOffset;
	private Vector2 randomDir;
	private Vector3[] lrDirections;
	private int offsetFactor;
	private Transform selfTrans;

	void Start () {
		lR = GetComponent<LineRenderer> ();
		colorLR = lR.startColor;
		lR.startColor = colorLR;
		lR.endColor = colorLR;
		lrDirections = new Vector3[lR.positionCount];
		// All offsets share one random direction in the local XY plane. After LookAt toward endPos
		// that plane is perpendicular to the beam, and each point gets its own offset length.
		if (lrDirections.Length > 2) {
			randomDir = Random.insideUnitCircle.normalized;
			for (int _i = 0; _i < lrDirections.Length; _i++) {
				randomOffset = Random.Range (minOffset, maxOffset);
				lrDirections [_i] = randomDir * randomOffset;
			}
		}
		selfTrans = transform;
		Invoke ("DestroyObj", 2.5f);
	}
	
	void Update () {
		lR.SetPosition (0, startPos);
		lR.SetPosition (lR.positionCount - 1, endPos);
		if (lR.positionCount > 2 && !DataBase.dataBaseScript.gameServer) {
			selfTrans.position = startPos;
			selfTrans.LookAt (endPos);
			for (int _i = 0; _i < lR.positionCount; _i++) {
				if (_i == 0 || _i == (lR.positionCount - 1)) {
					continue;
				}
				lR.SetPosition (_i, startPos + (endPos - startPos) * ((float)_i / (float)(lR.positionCount - 1)) + selfTrans.TransformDirection (lrDirections [_i]) * (1f + 0.05f * offsetFactor));
			}
			offsetFactor++;
		}
		if (colorLR.a > 0f) {
			// Alpha falls by 0.5 × fadeSpeed per second, so at the default speed a fully opaque
			// line is invisible after 2 seconds.
			colorLR.a -= (Time.deltaTime * 0.5f) * fadeSpeed;
		} else {
			colorLR.a = 0f;
		}
		lR.startColor = colorLR;
		lR.endColor = colorLR;
	}

	void DestroyObj () {
		if (isServer) {
			NetworkServer.Destroy (gameObject);
		}
	}

	public Vector3 NetworkendPos
	{
		get { return endPos; }
		set { SetSyncVar(value, ref endPos, 2u); }
	}

	public Vector3 NetworkstartPos
	{
		get { return startPos; }
		set { SetSyncVar(value, ref startPos, 1u); }
	}
}
