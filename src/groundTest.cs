/*
 * Raises a static grounded flag while a non-trigger collider stays, and clears it when one exits.
 */
using UnityEngine;

public class groundTest : MonoBehaviour {

	public static bool bh = false;

	void OnTriggerStay2D(Collider2D hit){
		if(hit.isTrigger != true)
			bh = true;
	}

	void OnTriggerExit2D(Collider2D hit){
		if(hit.isTrigger != true)
			bh = false;
	}
}
