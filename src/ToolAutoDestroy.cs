/*
 * Destroys the parent GameObject, and this object along with it.
 */
using UnityEngine;

public class ToolAutoDestroy : MonoBehaviour {

	public void DestroyMe()
	{
		Destroy (transform.parent.gameObject);
	}
}
