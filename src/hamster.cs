/*
 * Runs a hamster object that is not meant to be sliced. While the game is unpaused it spins the
 * hamster, nudges it back toward the visible area and removes it once it is well below the screen.
 * A knife trigger sets isHit, and the next unpaused Update acts on it: it plays sounds, spawns a
 * red splash, two flying halves and a red marker, stores the hit position in gameData, counts the
 * hit in showScore and, in game mode 1, takes a life. Each frame it looks up components on
 * GameObjectScript and GameData(Clone), so both objects must exist.
 */
using UnityEngine;

public class hamster : MonoBehaviour {

	public GameObject firstFruit;
	public GameObject secondFruit;
	public GameObject splash;
	public GameObject splashH;
	public GameObject splashV;
	public GameObject xRed;

	GameObject myFirstFruit;
	GameObject mySecondFruit;
	GameObject mySplash;
	GameObject mySplashH;
	GameObject mySplashV;
	GameObject myxRed;

	public bool isHit = false;

	public AudioClip knifeSound;
	public AudioClip hamsterSound;

	float angle;
	/// <summary>
	/// World-space screen corners, taken once in Start. A later change of resolution or camera is
	/// not picked up.
	/// </summary>
	Vector3 topRight;
	Vector3 leftBottom;

	/// <summary>
	/// Turns off edge push-back: 2 skips the push from the left edge and 3 skips the push from the
	/// right edge.
	/// </summary>
	public int createPos;
	/// <summary>
	/// Chooses the spin direction: a random 0 to 3 degrees per frame about z when true, and 0 to -3
	/// when false.
	/// </summary>
	public bool isForward;

	// Use this for initialization
	void Start () {
		topRight = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width,Screen.height,0));
		leftBottom = Camera.main.ScreenToWorldPoint(new Vector3(0,0,0));
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 myForce=new Vector3(0,0,0);

		// These lookups happen every frame, so any missing object or component throws here.
		showButton button = GameObject.Find ("GameObjectScript").GetComponent<showButton> ();
		showScore score = GameObject.Find ("GameObjectScript").GetComponent<showScore> ();
		gameMode mode = GameObject.Find ("GameObjectScript").GetComponent<gameMode> ();
		gameData data = GameObject.Find ("GameData(Clone)").GetComponent<gameData> ();
		
		if (!button.isPause) {
			// Destroy only takes effect at the end of the frame, so the rest of this Update still
			// runs for this hamster.
			if (gameObject.transform.position.y < leftBottom.y-3) {
				Destroy (gameObject);
			}
			myForce.x=0;
			myForce.y=0;
			if(isForward)myForce.z=Random.Range(0f,3f);
			else myForce.z=Random.Range(-3f,0f);
			transform.Rotate(myForce);
			// A hamster outside the screen gets a small impulse every frame until it is back
			// inside. Above the top it is only pushed down if neither side check matched.
			if (gameObject.transform.position.x < leftBottom.x && createPos!=2) {
				gameObject.rigidbody.AddForce (Vector3.right*0.5f,ForceMode.Impulse);
			} else if (gameObject.transform.position.x > topRight.x && createPos!=3) {
				gameObject.rigidbody.AddForce (Vector3.left*0.5f,ForceMode.Impulse);
			} else if (gameObject.transform.position.y > topRight.y) {
				gameObject.rigidbody.AddForce (Vector3.down*0.1f,ForceMode.Impulse);
			}
			// Clearing the flag first means a hit is handled once. While the game is paused the
			// flag stays set and is handled after resume.
			if (isHit == true) {
				isHit = false;

				if(!data.isMute){
					GameObject knifeSoundObject=new GameObject("knifeSoundObject");
					knifeSoundObject.transform.position = Camera.main.transform.position;
					AudioSource knifeAudio = knifeSoundObject.AddComponent<AudioSource> ();
					knifeAudio.clip = knifeSound;
					knifeAudio.volume=data.gameVolume;
					knifeAudio.Play();
					// The sound object lasts as long as its clip, so knifeSound must be assigned.
					Destroy(knifeSoundObject,knifeAudio.clip.length);
				}

				// Only the angle ranges 0–30 and 60–90 pick the horizontal or vertical splash. Any
				// other angle picks the plain one. The offset shifts the splash up to 2 units
				// sideways.
				angle = Random.Range (0f, 360f);
				var offset = Random.Range (-2f, 2f);
				
				if (angle > 0 && angle < 30 || angle > -30 && angle < 0) {
					mySplashH = Instantiate (splashH, transform.position + new Vector3 (offset, 0, 0), Quaternion.identity) as GameObject;
					mySplashH.transform.renderer.material.color=new Color(1,0,0);
					Destroy (mySplashH, 1f);
				} else if (angle > 60 && angle < 90 || angle > -90 && angle < -60) {
					mySplashV = Instantiate (splashV, transform.position + new Vector3 (offset, 0, 0), Quaternion.identity) as GameObject;
					mySplashV.transform.renderer.material.color=new Color(1,0,0);
					Destroy (mySplashV, 1f);
				} else {
					mySplash = Instantiate (splash, transform.position + new Vector3 (offset, 0, 0), Quaternion.identity) as GameObject;
					mySplash.transform.renderer.material.color=new Color(1,0,0);
					Destroy (mySplash, 1f);
				}
				
				myFirstFruit = Instantiate (firstFruit, transform.position, Quaternion.AngleAxis (Random.Range (50, 180) * 180 / 3.14f, Vector3.forward)) as GameObject;
				mySecondFruit = Instantiate (secondFruit, transform.position, Quaternion.AngleAxis (Random.Range (80, 150) * 180 / 3.14f, Vector3.forward)) as GameObject;
				
				// Random.Range with ints excludes the upper bound, so this draws 1 to 9. Values 6
				// to 9 (4 of 9 cases) send the first half right and up.
				if (Random.Range (1, 10) > 5) {
					myFirstFruit.rigidbody.velocity = new Vector3(5,10,0);
					mySecondFruit.rigidbody.velocity = new Vector3(-8,-10,0);
				} else {
					myFirstFruit.rigidbody.velocity = new Vector3(-5,10,0);
					mySecondFruit.rigidbody.velocity = new Vector3(8,-10,0);
				}
				
				// This sets gravity for the whole physics scene, not just the halves.
				Physics.gravity = new Vector3(0,-20,0);
				Destroy(myFirstFruit,2);
				Destroy(mySecondFruit,2);
				
				myxRed=Instantiate(xRed,new Vector3(0,0,-9),Quaternion.identity) as GameObject;
				showTexture myTexture = myxRed.transform.GetComponent<showTexture> ();
				myTexture.width = Screen.width * 0.05f;
				myTexture.height = Screen.height * 0.11f;
				myTexture.x = Camera.main.WorldToScreenPoint (transform.position).x;
				// The marker is 5% of screen width and 11% of screen height. On a 1080-pixel-high
				// screen its height is 118.8, so y = 961.2.
				myTexture.y = Screen.height - myTexture.height;
				
				data.hitPosition = transform.position;
				Destroy (myxRed, 1f);
				score.hitHamster++;
				// A hit cannot take the last life, because life is only reduced while it is above
				// 1.
				if (data.gameMode == 1 && mode.life>1) {
					mode.life--;
				}

				if(!data.isMute){
					GameObject hamsterSoundObject=new GameObject("hamsterSoundObject");
					hamsterSoundObject.transform.position = Camera.main.transform.position;
					AudioSource hamsterAudio = hamsterSoundObject.AddComponent<AudioSource> ();
					hamsterAudio.volume=data.gameVolume;
					hamsterAudio.clip = hamsterSound;
					hamsterAudio.Play();
					Destroy(hamsterSoundObject,hamsterAudio.clip.length);
				}
				
				Destroy (gameObject);
			}
		}
	}

	/// <summary>
	/// Only colliders tagged knife count, and only while no hit is pending.
	/// </summary>
	void OnTriggerEnter(Collider other){
		if (isHit == false) {
			if(other.tag == "knife"){
				isHit = true;	
			}
		}
	}
}
