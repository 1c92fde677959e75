using UnityEngine;
using System.Collections;

/// <summary>
/// The gameplay camera. At game over it shakes for half a second; PlayerController leaves the
/// camera alone while isCameraEffectRuning is true.
/// </summary>
public class CameraController : MonoBehaviour {

	public bool isCameraEffectRuning;

	public void CameraGameoverEffect()
	{
		StartCoroutine(ShakeCamera(0.5f, 0.15f));
	}

	IEnumerator ShakeCamera(float time, float distance)
	{
		isCameraEffectRuning = true;

		Vector3 startPos = transform.position;

		while (time > 0)
		{
			time -= Time.deltaTime;
			distance = -distance;
			transform.position = startPos + Vector3.right * distance;
			yield return null;
		}

		transform.position = startPos;

		isCameraEffectRuning = false;
	}
}
