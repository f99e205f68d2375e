/*
 * Moves a 2D player character from keyboard keys and on-screen touch buttons, and changes its
 * collider height and animator state to match. It also spawns attack prefabs and tracks pickups
 * and damage. Update reads input each frame behind the shared cooldown next, and starts the kick,
 * punch and shuriken coroutines, which push next further ahead. Trigger callbacks change the
 * static counters and the dead and sukces flags, which Update and OnGUI check before acting. OnGUI
 * then picks the button textures from swControl and the kickT, punchT and shurikenT flags.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class control : MonoBehaviour {

	/// <summary>
	/// Static flags and counters can be read through the class name by other scripts, and Start
	/// resets them because static values outlive a scene reload.
	/// </summary>
	public static bool dead = false;
	public static bool sukces = false;
	/// <summary>
	/// Set to 1 after moving left and -1 after moving right, and copied into localScale.x, which
	/// the attacks negate to aim their push and spawn offset.
	/// </summary>
	public static int kierunek = 1;

	public Animator anim;
	/// <summary>
	/// Base cooldown in seconds added to next after a move, and with 0.5 more after an attack; it
	/// also spaces damage through next2.
	/// </summary>
	public float frameRate = 0.5f;
	/// <summary>
	/// Starts at 10 and pickups never raise it above 10; reaching 0 triggers death in Update.
	/// </summary>
	public static int countSerca = 10;
	public static int countGwiazdy = 0;
	public static int countShuriken = 0;
	public static int countLampy = 0;

	private BoxCollider2D boxcoll;
	private float speedMove = 0.01f;
	/// <summary>
	/// next gates all input in Update; next2 gates damage in OnTriggerStay2D.
	/// </summary>
	private float next;
	private float next2;
	
	public GameObject prefabKick;
	public GameObject prefabPunch;
	public GameObject prefabShuriken;
	public GameObject prefabHit;
	public GameObject prefabDead;
	public GameObject prefabSukces;

	public AudioClip impact;
	public AudioClip impact1;


	public float resolution;
	/// <summary>
	/// Screen width divided by 800, so pad thresholds written for 800 pixels scale with width: at
	/// 1600 pixels resDiv is 2 and the 109 bound becomes 218.
	/// </summary>
	public float resDiv;
	/// <summary>
	/// Last pad touch position, read by kick and punch to pick the crouching variant; the idle
	/// reset puts it back to 125*resDiv.
	/// </summary>
	public static float x = 100;
	public static float y = 100;

    GUILayer test;

	public GUITexture kickTexture;
	public GUITexture punchTexture;
	public GUITexture shurikenTexture;
	public GUITexture leftTexture;
	
	public Texture2D someTextureD;
	public Texture2D someTextureU;
	public Texture2D someTextureL;
	public Texture2D someTextureR;
	public Texture2D someTextureLU;
	public Texture2D someTextureRU;
	public Texture2D someTexture;
	/// <summary>
	/// Pad state set in Update and drawn by OnGUI: 0 neutral, 1 crouch, 2 centre above 140, 3 left,
	/// 4 right, 5 left above 140, 6 right above 140.
	/// </summary>
	public int swControl;
	
	/// <summary>
	/// Pressed state of each attack button; while true, that attack can't be restarted from touch,
	/// and OnGUI shows the pressed texture.
	/// </summary>
	public bool kickT;
	public bool punchT;
	public bool shurikenT;

	public Texture2D someTextureK;
	public Texture2D someTextureP;
	public Texture2D someTextureS;

	public Texture2D someTextureK1;
	public Texture2D someTextureP1;
	public Texture2D someTextureS1;

	public int i;

	public GameObject star1;
	public GameObject star2;
	public GameObject star3;

	public GameObject przyciski;

	void Start () {
		kickT = false;
		punchT = false;
		shurikenT = false;
		swControl = 0;
		dead = false;
		sukces = false;
		next=Time.time;
		next2=Time.time;
		countGwiazdy=0;
		countSerca=10;
		countShuriken= 0;
		countLampy = 0;
		boxcoll = GetComponent<BoxCollider2D>();
		kierunek=1;

		resolution=Screen.width;
		resDiv = resolution/800;
		test = (GUILayer)Camera.main.GetComponent(typeof(GUILayer));

		// Lets the loop in Update see several fingers, so attack buttons register alongside other
		// touches.
		Input.multiTouchEnabled = true;
	}
	
	void Update () {
		// Runs once, because dead is set in the same step, so the death prefab and the destruction
		// of przyciski don't repeat.
		if(countSerca == 0 && dead != true){
			dead = true;
			Instantiate(prefabDead, transform.position, Quaternion.identity);
			Destroy(przyciski.gameObject);
			// Height 0.065 with centre 0 is the standing shape used throughout; crouching uses
			// 0.055 centred at 0.006, and crouch attacks use 0.051.
			boxcoll.size = new Vector2(boxcoll.size.x,0.065f);
			boxcoll.center = new Vector2(boxcoll.center.x, 0);
			anim.SetFloat("heroMove", 3);
		}
		// Whenever groundTest.bh is false and the player is alive, the standing collider and
		// heroMove 2 are set every frame.
		if(groundTest.bh != true && dead != true){
			boxcoll.size = new Vector2(boxcoll.size.x,0.065f);
			boxcoll.center = new Vector2(boxcoll.center.x, 0);
			anim.SetFloat("heroMove", 2);
		}
		// Each accepted move pushes next ahead by frameRate, so with frameRate 0.5 holding left
		// translates by speedMove (0.01) once per half second.
		if(next<Time.time && dead != true){
			// Horizontal velocity is zeroed when groundTest.bh is true, so attack lunges stop once
			// the cooldown ends.
			if(groundTest.bh == true && dead != true)
				GetComponent<Rigidbody2D>().velocity = new Vector2(0,GetComponent<Rigidbody2D>().velocity.y);
			// Attack coroutines run up to their first yield at once and set next there, so a held
			// key can't start a second one until the cooldown passes; shuriken sets nothing when
			// countShuriken is 0.
			if(Input.GetKey("k")){
				kickT = true;
				StartCoroutine(kick());  
			}
			if(Input.GetKey("p")){
				punchT = true;
				StartCoroutine(punch()); 
			}
			if(Input.GetKey("l")){
				shurikenT = true;
				StartCoroutine(shuriken());	
			}
			if(Input.GetKey("up") && groundTest.bh == true){
				boxcoll.size = new Vector2(boxcoll.size.x,0.065f);
				boxcoll.center = new Vector2(boxcoll.center.x, 0);
				GetComponent<Rigidbody2D>().velocity = new Vector2(GetComponent<Rigidbody2D>().velocity.x,0.55f);
				next=Time.time+frameRate;
			}
			// Skipped while an attack key is held, so it can't overwrite the collider and animator
			// state an attack has just set in this same frame.
			if(Input.GetKey("down") && groundTest.bh == true && Input.GetKey("k") != true && Input.GetKey("p") != true && Input.GetKey("l") != true){
				boxcoll.size = new Vector2(boxcoll.size.x,0.055f);
				boxcoll.center = new Vector2(boxcoll.center.x, 0.006f);
				GetComponent<Rigidbody2D>().velocity = new Vector2(GetComponent<Rigidbody2D>().velocity.x,-0.55f);
				anim.SetFloat("heroMove", 4);
				next=Time.time+frameRate;
			}
			// Facing flips only when it changes. Movement is skipped while wallControl.wallTest is
			// true, and the walk animation plays only when groundTest.bh is true.
			if(Input.GetKey("left")){
				boxcoll.size = new Vector2(boxcoll.size.x,0.065f);
				boxcoll.center = new Vector2(boxcoll.center.x, 0);
				if(kierunek == -1){
					kierunek = 1;
					transform.localScale = new Vector3(kierunek,transform.localScale.y,1);
				}
				if(wallControl.wallTest != true){
					if(groundTest.bh == true)
						anim.SetFloat("heroMove", 1);
					transform.Translate(Vector3.left * speedMove);
					next=Time.time+frameRate;
				}
			}	
			// Mirror of the left branch, using kierunek -1 and Vector3.right.
			if(Input.GetKey("right")){
				boxcoll.size = new Vector2(boxcoll.size.x,0.065f);
				boxcoll.center = new Vector2(boxcoll.center.x, 0);
				if(kierunek == 1){
					kierunek = -1;
					transform.localScale = new Vector3(kierunek,transform.localScale.y,1);
				}
				if(wallControl.wallTest != true){
					if(groundTest.bh == true)
						anim.SetFloat("heroMove", 1);
					transform.Translate(Vector3.right  * speedMove);
					next=Time.time+frameRate;
				}
			}
		}
		// Idle reset once the cooldown has passed with no touch. It clears the button flags and
		// pad state and restores the standing collider. It also moves x and y to 125*resDiv,
		// inside the neutral square, so a stale low y no longer selects crouch attacks.
		if(Input.touchCount == 0 && groundTest.bh == true && dead != true && next < Time.time) {
			punchT = false;
			kickT = false;
			shurikenT = false;
			swControl = 0;
			anim.SetFloat("heroMove", 0);
			boxcoll.size = new Vector2(boxcoll.size.x,0.065f);
			boxcoll.center = new Vector2(boxcoll.center.x, 0);
			x = 125*resDiv;
			y = 125*resDiv;
		}
		// In the air, only the button flags and pad state are cleared; animation and collider are
		// left alone.
		if(Input.touchCount == 0 && groundTest.bh != true && dead != true && next < Time.time){
			punchT = false;
			kickT = false;
			shurikenT = false;
			swControl = 0;
		}
		if(Input.touchCount > 0 && dead != true && sukces != true) { 
			for(i = 0; i < Input.touchCount; i++) { 
				// A button fires on the Began phase of a touch inside it, only after next has
				// passed and while its flag is false; the flag clears on that touch's Ended phase
				// or in the idle reset.
				if(kickTexture.HitTest(Input.GetTouch(i).position) && next < Time.time && kickT != true){
					if(Input.GetTouch(i).phase == TouchPhase.Began){
						kickT = true;
						StartCoroutine(kick());  
					}}
				if(kickTexture.HitTest(Input.GetTouch(i).position) && kickT == true){
					if(Input.GetTouch(i).phase == TouchPhase.Ended){
						kickT = false;
					}
				}
				if(punchTexture.HitTest(Input.GetTouch(i).position) && next < Time.time && punchT != true){
					if(Input.GetTouch(i).phase == TouchPhase.Began){
						punchT = true;
						StartCoroutine(punch()); 
					}}
				if(punchTexture.HitTest(Input.GetTouch(i).position) && punchT == true){
					if(Input.GetTouch(i).phase == TouchPhase.Ended){
						punchT = false;
					}
				}
				if(shurikenTexture.HitTest(Input.GetTouch(i).position) && next < Time.time && shurikenT != true){
					if(Input.GetTouch(i).phase == TouchPhase.Began){
						shurikenT = true;
						StartCoroutine(shuriken());	
					}}
				if(shurikenTexture.HitTest(Input.GetTouch(i).position) && shurikenT == true){
					if(Input.GetTouch(i).phase == TouchPhase.Ended){
						shurikenT = false;
					}
				}
				// The pad is read only when exactly one touch exists, so GetTouch(0) is the same
				// touch as i, and a second finger stops pad movement.
				if(leftTexture.HitTest(Input.GetTouch(i).position) && next < Time.time && Input.touchCount == 1){ 
					x = Input.GetTouch(0).position.x;
					y = Input.GetTouch(0).position.y;
					
					// The centre column lies strictly between 109 and 151 times resDiv. Inside it,
					// y strictly between 99 and 141 is neutral and y below 110 crouches; at resDiv
					// 1, a touch at (130,105) passes both tests and ends as swControl 1.
					if(!(x <= 109*resDiv) && !(x >= 151*resDiv)){
						if(!(y <= 99*resDiv) && !(y >= 141*resDiv)){
							swControl = 0;
							anim.SetFloat("heroMove", 0);
						}
						if(Input.GetTouch(0).position.y < 110*resDiv){
							boxcoll.size = new Vector2(boxcoll.size.x,0.055f);
							boxcoll.center = new Vector2(boxcoll.center.x, 0.006f);
							GetComponent<Rigidbody2D>().velocity = new Vector2(GetComponent<Rigidbody2D>().velocity.x,-0.55f);
							swControl = 1;
							anim.SetFloat("heroMove", 4);
							next=Time.time+frameRate;
						}
					}
					// Left of 110 moves left. Above 140 it shows state 5, and the jump test below
					// also fires when groundTest.bh is true, so a diagonal moves and jumps in one
					// step.
					if(Input.GetTouch(0).position.x < 110*resDiv){
						boxcoll.size = new Vector2(boxcoll.size.x,0.065f);
						boxcoll.center = new Vector2(boxcoll.center.x, 0);
						if(Input.GetTouch(0).position.y > 140*resDiv)
							swControl = 5;
						else
							swControl = 3;
						
						if(kierunek == -1){
							kierunek = 1;
							transform.localScale = new Vector3(kierunek,transform.localScale.y,1);
						}
						if(wallControl.wallTest != true){
							if(groundTest.bh == true)
								anim.SetFloat("heroMove", 1);
							transform.Translate(Vector3.left * speedMove);
							next=Time.time+frameRate;
						}
					}
					if(Input.GetTouch(0).position.x > 140*resDiv){
						boxcoll.size = new Vector2(boxcoll.size.x,0.065f);
						boxcoll.center = new Vector2(boxcoll.center.x, 0);
						if(Input.GetTouch(0).position.y > 140*resDiv)
							swControl = 6;
						else
							swControl = 4;
						
						
						if(kierunek == 1){
							kierunek = -1;
							transform.localScale = new Vector3(kierunek,transform.localScale.y,1);
						}
						if(wallControl.wallTest != true){
							if(groundTest.bh == true)
								anim.SetFloat("heroMove", 1);
							transform.Translate(Vector3.right  * speedMove);
							next=Time.time+frameRate;
						}
					} 
					// In the centre column, above 140 only sets the texture state; the jump itself
					// comes from the next test, which ignores x.
					if(!(x <= 109*resDiv) && !(x >= 151*resDiv)) if(!(Input.GetTouch(0).position.y <= 140*resDiv))
						swControl = 2;
					if(!(Input.GetTouch(0).position.y <= 140*resDiv) && groundTest.bh == true){
						boxcoll.size = new Vector2(boxcoll.size.x,0.065f);
						boxcoll.center = new Vector2(boxcoll.center.x, 0);
						GetComponent<Rigidbody2D>().velocity = new Vector2(GetComponent<Rigidbody2D>().velocity.x,0.55f);
						next=Time.time+frameRate;
					}
				} 
			} 
		} 
	}

	/// <summary>
	/// Star pickups always count. Serce pickups are taken only below 10 hearts, otherwise the
	/// object stays in the scene. Shuriken pickups add one throw.
	/// </summary>
	void OnTriggerEnter2D(Collider2D hit){
		if(hit.gameObject.tag == "Star"){
			audio.PlayOneShot(impact, 0.7F);
			Destroy(hit.gameObject);
			countGwiazdy ++;
		}
		if(hit.gameObject.tag == "Serce"){
			if(countSerca < 10){
            audio.PlayOneShot(impact1, 0.7F);
			countSerca ++;
			Destroy(hit.gameObject);}
		}
		if(hit.gameObject.tag == "Shuriken"){
			countShuriken ++;
			Destroy(hit.gameObject);
		}
		// Door finishes the level once. Setting sukces stops touch input and OnGUI, and one star
		// prefab is spawned for 1, 2 or 3 collected stars, none for 0 or more than 3. The player
		// object is destroyed after 0.2 seconds.
		if(hit.gameObject.tag == "Door"){
			if(sukces != true){
				Instantiate(prefabSukces, transform.position, Quaternion.identity);
				sukces = true;
				Destroy(przyciski.gameObject);
				if(countGwiazdy == 1)
					Instantiate(star1, transform.position, Quaternion.identity);
				if(countGwiazdy == 2)
					Instantiate(star2, transform.position, Quaternion.identity);
				if(countGwiazdy == 3)
					Instantiate(star3, transform.position, Quaternion.identity);
				Destroy(gameObject, 0.2f);
		}}
	}

	/// <summary>
	/// Damage repeats while overlapping Kolec or hitEnemy, but spaced out. After a hit at time t,
	/// next2 is t+frameRate and the next hit needs a time above next2+0.75, so with frameRate 0.5
	/// hits land at most every 1.25 seconds. The countSerca &gt; 0 check keeps the count from going
	/// negative.
	/// </summary>
	void OnTriggerStay2D(Collider2D hit){
		if(hit.gameObject.tag == "Kolec" || hit.gameObject.tag == "hitEnemy"){
			if(countSerca > 0){
				if(next2<Time.time-0.75f){
					countSerca --;
					next2=Time.time+frameRate;
					Instantiate(prefabHit, transform.position, Quaternion.identity);
				}}}
	}

	/// <summary>
	/// The variant is chosen when the coroutine starts: air when groundTest.bh is false, crouching
	/// when down is held or pad y is below 110*resDiv, otherwise standing. Each spawns prefabKick
	/// offset by localScale.x/30 toward the push direction and sets next to cover the 0.5 s wait
	/// plus frameRate.
	/// </summary>
	IEnumerator kick() {
		if(groundTest.bh != true){
			boxcoll.size = new Vector2(boxcoll.size.x,0.065f);
			boxcoll.center = new Vector2(boxcoll.center.x, 0);
			anim.SetFloat("heroMove", 9);
			// The air kick pushes at 0.8 horizontally, eight times the ground push of a tenth of
			// localScale.x, and spawns a second kick prefab after the wait.
			GetComponent<Rigidbody2D>().velocity = new Vector2(-transform.localScale.x * 0.8f,GetComponent<Rigidbody2D>().velocity.y);
			Instantiate(prefabKick, new Vector2(transform.position.x-transform.localScale.x/30, transform.position.y), Quaternion.identity);
			next=Time.time+frameRate+0.5f;
			yield return new WaitForSeconds(0.5f);
			Instantiate(prefabKick, new Vector2(transform.position.x-transform.localScale.x/30, transform.position.y), Quaternion.identity);
			anim.SetFloat("heroMove", 0);
		}
		else if(Input.GetKey("down") || y < 110*resDiv){
			boxcoll.size = new Vector2(boxcoll.size.x,0.051f);
			boxcoll.center = new Vector2(boxcoll.center.x, 0);
			anim.SetFloat("heroMove", 7);
			GetComponent<Rigidbody2D>().velocity = new Vector2(-transform.localScale.x/10,GetComponent<Rigidbody2D>().velocity.y);
			Instantiate(prefabKick, new Vector2(transform.position.x-transform.localScale.x/30, transform.position.y), Quaternion.identity);
			next=Time.time+frameRate+0.5f;
			yield return new WaitForSeconds(0.5f);
			// Returns to crouch state 4 rather than idle.
			anim.SetFloat("heroMove", 4); 
		} 
		else{
			boxcoll.size = new Vector2(boxcoll.size.x,0.065f);
			boxcoll.center = new Vector2(boxcoll.center.x, 0);
			anim.SetFloat("heroMove", 5);
			GetComponent<Rigidbody2D>().velocity = new Vector2(-transform.localScale.x/10, GetComponent<Rigidbody2D>().velocity.y);
			Instantiate(prefabKick, new Vector2(transform.position.x-transform.localScale.x/30, transform.position.y), Quaternion.identity);
			next=Time.time+frameRate+0.5f;
			yield return new WaitForSeconds(0.5f);
			anim.SetFloat("heroMove", 0); 
		}
	}
	
	/// <summary>
	/// Same structure as kick, using prefabPunch and states 10, 8 and 6.
	/// </summary>
	IEnumerator punch() {
		if(groundTest.bh != true){
			boxcoll.size = new Vector2(boxcoll.size.x,0.065f);
			boxcoll.center = new Vector2(boxcoll.center.x, 0);
			anim.SetFloat("heroMove",10);
			GetComponent<Rigidbody2D>().velocity = new Vector2(-transform.localScale.x/10,GetComponent<Rigidbody2D>().velocity.y);
			// The air punch also replaces vertical velocity with -0.2, pulling the character
			// downward.
			GetComponent<Rigidbody2D>().velocity = new Vector2(GetComponent<Rigidbody2D>().velocity.x,-0.2f);
			Instantiate(prefabPunch, new Vector2(transform.position.x-transform.localScale.x/30, transform.position.y), Quaternion.identity);
			next=Time.time+frameRate+0.5f;
			yield return new WaitForSeconds(0.5f);
			Instantiate(prefabPunch, new Vector2(transform.position.x-transform.localScale.x/30, transform.position.y), Quaternion.identity);
			anim.SetFloat("heroMove", 0);
		}
		else if(Input.GetKey("down") || y < 110*resDiv){
			boxcoll.size = new Vector2(boxcoll.size.x,0.051f);
			boxcoll.center = new Vector2(boxcoll.center.x, 0);
			anim.SetFloat("heroMove", 8);
			GetComponent<Rigidbody2D>().velocity = new Vector2(-transform.localScale.x/10,GetComponent<Rigidbody2D>().velocity.y);
			Instantiate(prefabPunch, new Vector2(transform.position.x-transform.localScale.x/30, transform.position.y), Quaternion.identity);
			next=Time.time+frameRate+0.5f;
			yield return new WaitForSeconds(0.5f);
			anim.SetFloat("heroMove", 4);
		}
		else{
			boxcoll.size = new Vector2(boxcoll.size.x,0.065f);
			boxcoll.center = new Vector2(boxcoll.center.x, 0);
			anim.SetFloat("heroMove", 6);
			GetComponent<Rigidbody2D>().velocity = new Vector2(-transform.localScale.x/10,GetComponent<Rigidbody2D>().velocity.y);
			Instantiate(prefabPunch, new Vector2(transform.position.x-transform.localScale.x/30, transform.position.y), Quaternion.identity);
			next=Time.time+frameRate+0.5f;
			yield return new WaitForSeconds(0.5f);
			anim.SetFloat("heroMove", 0);
		}
	}
	
	/// <summary>
	/// Consumes one shuriken at once but spawns prefabShuriken only after the 0.5 s wait, at the
	/// same offset as the attacks. With none left, it does nothing and leaves next alone.
	/// </summary>
	IEnumerator shuriken() {
		if(countShuriken > 0){
			countShuriken --;
			boxcoll.size = new Vector2(boxcoll.size.x,0.065f);
			boxcoll.center = new Vector2(boxcoll.center.x, 0);
			anim.SetFloat("heroMove", 11);
			next=Time.time+frameRate+0.5f;
			yield return new WaitForSeconds(0.5f);
			anim.SetFloat("heroMove", 0);
			Instantiate(prefabShuriken, new Vector2(transform.position.x-transform.localScale.x/30, transform.position.y), Quaternion.identity);
		}
	}
	
	/// <summary>
	/// Only reassigns textures from state set in Update, and stops once dead or sukces is set.
	/// </summary>
	void OnGUI(){
		if(dead != true && sukces != true){
		switch(swControl)
		{
		case 1:
			leftTexture.guiTexture.texture = someTextureD;
			break;
		case 2:
			leftTexture.guiTexture.texture = someTextureU;
			break;
		case 3:
			leftTexture.guiTexture.texture = someTextureL;
			break;
		case 4:
			leftTexture.guiTexture.texture = someTextureR;
			break;
		case 5:
			leftTexture.guiTexture.texture = someTextureLU;
			break;
		case 6:
			leftTexture.guiTexture.texture = someTextureRU;
			break;
		case 0:
			leftTexture.guiTexture.texture = someTexture;
			break;
		}
		switch(kickT){
		case false:
			kickTexture.guiTexture.texture = someTextureK;
			break;
		case true:
			kickTexture.guiTexture.texture = someTextureK1;
			break;
		}
		switch(punchT){
		case false:
			punchTexture.guiTexture.texture = someTextureP;
			break;
		case true:
			punchTexture.guiTexture.texture = someTextureP1;
			break;
		}
		switch(shurikenT){
		case false:
			shurikenTexture.guiTexture.texture = someTextureS;
			break;
		case true:
			shurikenTexture.guiTexture.texture = someTextureS1;
			break;
		}
		}
	}
}
