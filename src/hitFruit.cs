/*
 * Each unpaused frame it spins the fruit, pushes it back from the screen edges and removes it once
 * it is well below the bottom. A knife trigger sets isHit. The next unpaused Update turns that
 * into sound, a splash tinted by setColor from this object's clone name, two flying halves, the
 * hit position in gameData, and score changes in showScore. If the fruit is not hit and sinks more
 * than one unit below the bottom edge, it instead shows a red marker at the nearest on-screen x
 * and plays a fall sound.
 */
using UnityEngine;

/// <summary>
/// Attached to a fruit; a knife trigger slices it for a point and a coloured splash, while falling
/// unsliced costs a point and, in Life mode, a life.
/// </summary>
public class hitFruit : MonoBehaviour {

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
	public AudioClip fallSound;
	
	float angle;
	Vector3 topRight;
	Vector3 leftBottom;
	
	/// <summary>
	/// Turns off edge push-back: 2 skips the left-edge push and 3 skips the right-edge push.
	/// </summary>
	public int createPos;
	public bool isForward;
	
	// Use this for initialization
	void Start () {
		topRight = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width,Screen.height,0));
		leftBottom = Camera.main.ScreenToWorldPoint(new Vector3(0,0,0));
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 myForce=new Vector3(0,0,0);
		
		showButton button = GameObject.Find ("GameObjectScript").GetComponent<showButton> ();
		showScore score = GameObject.Find ("GameObjectScript").GetComponent<showScore> ();
		// All four lookups run every frame, and GameObjectScript and GameData(Clone) must both
		// exist.
		gameMode mode = GameObject.Find ("GameObjectScript").GetComponent<gameMode> ();
		gameData data = GameObject.Find ("GameData(Clone)").GetComponent<gameData> ();
		
		if (!button.isPause) {
			// The miss branch below fires at one unit under the bottom, so a fruit sinking past
			// this three-unit line has already taken its penalty, possibly in this same frame.
			if (gameObject.transform.position.y < leftBottom.y-3) {
				Destroy (gameObject);
			}
			myForce.x=0;
			myForce.y=0;
			if(isForward)myForce.z=Random.Range(0f,3f);
			else myForce.z=Random.Range(-3f,0f);
			transform.Rotate(myForce);
			if (gameObject.transform.position.x < leftBottom.x && createPos!=2) {
				gameObject.rigidbody.AddForce (Vector3.right*0.5f,ForceMode.Impulse);
			} else if (gameObject.transform.position.x > topRight.x && createPos!=3) {
				gameObject.rigidbody.AddForce (Vector3.left*0.5f,ForceMode.Impulse);
			} else if (gameObject.transform.position.y > topRight.y) {
				gameObject.rigidbody.AddForce (Vector3.down*0.1f,ForceMode.Impulse);
			}
			if (isHit==false) {
				// The marker only appears once the fruit is a full unit below the bottom edge.
				if (transform.position.y < leftBottom.y - 1) {
					myxRed=Instantiate(xRed,new Vector3(0,0,-9),Quaternion.identity) as GameObject;
					showTexture myTexture = myxRed.transform.GetComponent<showTexture> ();
					myTexture.width = Screen.width * 0.05f;
					myTexture.height = Screen.height * 0.11f;
					// Keeps the marker on screen. A fruit past the right edge of an 800-pixel-wide
					// screen puts the 40-pixel marker at x = 760, and a fruit past the left edge
					// puts it at 0.
					if(transform.position.x >= topRight.x){
						myTexture.x = Screen.width-myTexture.width;
					}else if(transform.position.x <= leftBottom.x){
						myTexture.x = 0;
					}else{
						myTexture.x = Camera.main.WorldToScreenPoint (transform.position).x;
					}
					myTexture.y = Screen.height - myTexture.height;
					if(!data.isMute){
						GameObject fallSoundObject=new GameObject("fallSoundObject");
						fallSoundObject.transform.position = Camera.main.transform.position;
						AudioSource fallAudio = fallSoundObject.AddComponent<AudioSource> ();
						fallAudio.clip = fallSound;
						fallAudio.volume = data.gameVolume;
						fallAudio.Play();
						Destroy(fallSoundObject,fallAudio.clip.length);
					}
					Destroy (gameObject);
					Destroy(myxRed,1);
					// Score never goes below 0; in mode 1 a miss also takes a life while lives stay
					// at least 1.
					if(score.score>0)score.score--;
					if (data.gameMode == 1 && mode.life>1) {
						mode.life--;
					}
				}
			} else {
				// isHit is set, so the fruit was sliced: the sound, splash, halves and score
				// updates all happen in this one frame.
				if(!data.isMute){
					GameObject knifeSoundObject=new GameObject("knifeSoundObject");
					knifeSoundObject.transform.position = Camera.main.transform.position;
					AudioSource knifeAudio = knifeSoundObject.AddComponent<AudioSource> ();
					knifeAudio.clip = knifeSound;
					knifeAudio.volume=data.gameVolume;
					knifeAudio.Play();
					Destroy(knifeSoundObject,knifeAudio.clip.length);
				}

				// Only angles 0–30 and 60–90 pick the horizontal or vertical splash. Any other
				// angle picks the plain splash, shifted up to 2 units sideways.
				angle = Random.Range (0f, 360f);
				var offset = Random.Range (-2f, 2f);
				
				if (angle > 0 && angle < 30 || angle > -30 && angle < 0) {
					mySplashH = Instantiate (splashH, transform.position + new Vector3 (offset, 0, 0), Quaternion.identity) as GameObject;
					setColor(mySplashH);
					Destroy (mySplashH, 1f);
				} else if (angle > 60 && angle < 90 || angle > -90 && angle < -60) {
					mySplashV = Instantiate (splashV, transform.position + new Vector3 (offset, 0, 0), Quaternion.identity) as GameObject;
					setColor(mySplashV);
					Destroy (mySplashV, 1f);
				} else {
					mySplash = Instantiate (splash, transform.position + new Vector3 (offset, 0, 0), Quaternion.identity) as GameObject;
					setColor(mySplash);
					Destroy (mySplash, 1f);
				}
				
				myFirstFruit = Instantiate (firstFruit, transform.position, Quaternion.AngleAxis (Random.Range (50, 180) * 180 / 3.14f, Vector3.forward)) as GameObject;
				mySecondFruit = Instantiate (secondFruit, transform.position, Quaternion.AngleAxis (Random.Range (80, 150) * 180 / 3.14f, Vector3.forward)) as GameObject;
				
				// Random.Range(1, 10) returns 1 to 9, so 4 of 9 cases send the first half right
				// and up.
				if (Random.Range (1, 10) > 5) {
					myFirstFruit.rigidbody.velocity = new Vector3(5,10,0);
					mySecondFruit.rigidbody.velocity = new Vector3(-8,-10,0);
				} else {
					myFirstFruit.rigidbody.velocity = new Vector3(-5,10,0);
					mySecondFruit.rigidbody.velocity = new Vector3(8,-10,0);
				}
				
				// This changes gravity for every rigidbody in the scene.
				Physics.gravity = new Vector3(0,-20,0);
				Destroy(myFirstFruit,2);
				Destroy(mySecondFruit,2);

				data.hitPosition = transform.position;
				
				// Gold apples are recognised only by their exact instantiated name.
				if(gameObject.name == "goldApple00(Clone)")score.hitGoldApple++;
				// addOrDec only grows while showScore.quickKnife is set, and score rises by one
				// for every slice.
				if(score.quickKnife)score.addOrDec++;
				score.score++;
				Destroy(gameObject);
				isHit=false;
			}
		}
	}

	/// <summary>
	/// Picks the splash colour from this fruit's clone name. A name that matches none of these
	/// leaves the prefab's material colour unchanged.
	/// </summary>
	void setColor(GameObject myGameObject){
		if (gameObject.name == "apple00(Clone)") {
			myGameObject.transform.renderer.material.color = Color.cyan;
		} else if (gameObject.name == "banana00(Clone)") {
			myGameObject.transform.renderer.material.color = Color.yellow;
		} else if (gameObject.name == "goldApple00(Clone)") {
			// Channels are 0–1, so this gives (1, 215/255 ≈ 0.843, 0).
			myGameObject.transform.renderer.material.color=new Color(255/255f,215/255f,0);
		} else if (gameObject.name == "kiwi00(Clone)") {
			myGameObject.transform.renderer.material.color=Color.green;
		} else if (gameObject.name == "pear00(Clone)") {
			myGameObject.transform.renderer.material.color=Color.white;
		} else if (gameObject.name == "waterMelon00(Clone)") {
			myGameObject.transform.renderer.material.color=Color.red;
		}
	}
	
	/// <summary>
	/// A pending hit blocks new triggers until Update handles it.
	/// </summary>
	void OnTriggerEnter(Collider other){
		if (isHit == false ) {
			if(other.tag == "knife"){
				isHit = true;	
			}
		}
	}
}
