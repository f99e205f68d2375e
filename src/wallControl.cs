/*
 * Keeps a static wall-contact flag: set while a solid collider stays, cleared when one exits.
 */
using UnityEngine;

public class wallControl : MonoBehaviour {

	public static bool wallTest = false;

	void OnTriggerStay2D(Collider2D hit){
		if(hit.isTrigger != true)
			wallTest = true;
	}

	void OnTriggerExit2D(Collider2D hit){
		if(hit.isTrigger != true)
			wallTest = false;
	}
}
