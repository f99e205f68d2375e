/*
 * Eases the camera toward the target each physics step; the first time control.dead or
 * control.sukces is true, it snaps to the target at z -10, stops following, and on success saves
 * control.countGwiazdy.
 */
using UnityEngine;

public class cameraFollow : MonoBehaviour {
	
	public float cameraSpring = 3;
	public int poziom;
	public static int poziomek;
	public Transform target;
	public float speed = 1;
	public bool preDead;


	void Start() {
		preDead = false;
		poziomek = poziom;
	}


	void FixedUpdate ()
	{
		regionCameraIndividual();

		regionDeadAndSuccesAnimation();
	}

	void regionCameraIndividual()
	{
		if (target != null && control.dead != true && preDead != true)
		{
			Vector3 destination = target.position;
			destination.z = transform.position.z;
			// With cameraSpring 3, speed 1 and a 0.02 s step, each step closes 6% of the remaining
			// gap.
			transform.position = Vector3.Lerp(transform.position, destination, Time.deltaTime * cameraSpring * speed);
		}
	}
	
	void regionDeadAndSuccesAnimation()
	{
		if (control.dead == true && preDead == false) 
		{
			 preDead = true;
			transform.position = new Vector3(target.transform.position.x, target.transform.position.y, -10);
		}
		
		if (control.sukces == true && preDead == false)
		{
			 preDead = true;
			transform.position = new Vector3(target.transform.position.x, target.transform.position.y, -10);
			// The key is "x" plus poziom, so level 3 stores under "x3".
			PlayerPrefs.SetFloat("x" + poziom, control.countGwiazdy);
		}
	}
}
