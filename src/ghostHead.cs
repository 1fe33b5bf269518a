/*
 * Drives a ghostHead object after createFruit launches it: while the showButton pause flag is off
 * it spins, is nudged back toward the screen and is destroyed once it falls below it. A knife
 * trigger, or on levels 4 and 5 a random self-trigger, hides it for half a second. After that
 * StartStealth moves it to a random spot, and StartAnimation bobs it up and down, plays the smile
 * clip three times and throws fruit from its position at level-dependent intervals. After the
 * third play ends, the head and its sound object are destroyed.
 */
using UnityEngine;

public class ghostHead : MonoBehaviour {
	
	private GameObject cloneFruit;

	private bool isGhostHeadAnimation;
	private bool isMoveUp;
	public AudioClip ghostSmileSound;
	public GameObject smileSoundObject;
	public AudioClip knifeSound;
	private AudioSource ghostHeadSound;
	private bool isStartAnimation;
	private float movePos = 1f;
	private float currentTime;
	private float lastTime;
	private int smileCount = 3;

	private float currentTime2;
	private float lastTime2;
	private float currentTime3;
	private float lastTime3;
	private float createFruitTime;

	public bool isHit;
	private bool isStartStealth;
	private bool isStartSelf;
	private bool isLetSelf;
	
	private Vector3 myVector3;
	private Vector3 topRight;
	private Vector3 leftBottom;

	private bool isLeft;
	public int createPos;
	public bool isForward;

	public GameObject[] fruit=new GameObject[6];
	public int fruitCount = 6;

	// Use this for initialization
	void Start () {
		myVector3.x = 0f;
		myVector3.y = 0f;
		myVector3.z = 0f;
		topRight = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width,Screen.height,0));
		leftBottom = Camera.main.ScreenToWorldPoint (new Vector3 (0,0,0));
		
		gameData script = GameObject.Find ("GameData(Clone)").GetComponent<gameData> ();

		isStartSelf = false;
		// number is 0 to 9, so self-triggering is set for 20% of heads on level 4 and 50% on level
		// 5.
		int number = Random.Range (0, 10);
		if (script.level == 4) {
			if (number < 2) {
				isLetSelf = true;
			} else {
				isLetSelf = false;
			}
		} else if (script.level == 5) {
			if (number < 5) {
				isLetSelf = true;
			} else {
				isLetSelf = false;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		showButton script = GameObject.Find ("GameObjectScript").GetComponent<showButton> ();
		if (!script.isPause) {
			// Three units of margin below the bottom edge before the head and any smile sound
			// object are removed.
			if (this.gameObject.transform.position.y < leftBottom.y - 3.0f) {
				Destroy (this.gameObject);
				if(smileSoundObject != null){
					Destroy(smileSoundObject);
				}
			}
			if (this.gameObject.transform.position.x < leftBottom.x && createPos != 2) {
				this.gameObject.rigidbody.AddForce (Vector3.right * 0.5f, ForceMode.Impulse);
			} else if (this.gameObject.transform.position.x > topRight.x && createPos != 3) {
				this.gameObject.rigidbody.AddForce (Vector3.left * 0.5f, ForceMode.Impulse);
			} else if (this.gameObject.transform.position.y > topRight.y) {
				this.gameObject.rigidbody.AddForce (Vector3.down * 0.1f, ForceMode.Impulse);
			}
		
			gameData script2 = GameObject.Find ("GameData(Clone)").GetComponent<gameData> ();
			if (script2.isMute) {
				if (ghostHeadSound != null) {
					// A tiny volume rather than stopping keeps the clip playing, so
					// StartAnimation's isPlaying check still counts plays while muted.
					ghostHeadSound.volume = 0.00001f;
				}
			} else {
				if (ghostHeadSound != null) {
					ghostHeadSound.volume = script2.gameVolume;
				}
			}

			if (script2.level == 4 || script2.level == 5) {
				if (isLetSelf && !isStartSelf) {
					// The box is drawn afresh every frame around the screen centre, reaching up to
					// half the height and 70% of the width, so a self-triggering head fires at a
					// random moment once it drifts inside; isStartSelf makes this happen only
					// once.
					float topY = Random.Range (0,topRight.y*0.5f);
					float bottomY = Random.Range (leftBottom.y*0.5f,0);
					float rightX = Random.Range (0,topRight.x*0.7f);
					float leftX = Random.Range (leftBottom.x*0.7f,0);
					if (this.gameObject.transform.position.y < topY) {
						if (this.gameObject.transform.position.y > bottomY) {
							if (this.gameObject.transform.position.x < rightX) {
								if (this.gameObject.transform.position.x > leftX) {
									isStartSelf = true;
									isHit = true;
								}
							}
						}
					}
				}
			}
		
			// The knife sound object sits at the camera and is destroyed after its clip length.
			// Hiding the mesh and stamping lastTime starts the 0.5 s stealth timer.
			if (isHit) {
				isHit = false;
				if (!script2.isMute) {
					GameObject knifeSoundObject = new GameObject ("knifeSoundObject");
					knifeSoundObject.transform.position = Camera.main.transform.position;
					AudioSource knifeAudio = knifeSoundObject.AddComponent<AudioSource>();
					knifeAudio.clip  = knifeSound;
					knifeAudio.volume = script2.gameVolume;
					knifeAudio.Play();
					Destroy(knifeSoundObject,knifeAudio.clip.length);
				}

				isGhostHeadAnimation = true;
				this.gameObject.GetComponent<MeshRenderer>().enabled = false;
				isStartStealth = true;
				currentTime = Time.time;
				lastTime = currentTime;
			}

			// StartStealth runs before StartAnimation, so on the hit frame StartAnimation creates
			// smileSoundObject well before StartStealth's 0.5 s wait ends and moves it.
			if (isStartStealth) {
				StartStealth ();
			}

			if (isGhostHeadAnimation) {
				StartAnimation ();
			} else {
				myVector3.x = 0f;
				myVector3.y = 0f;
				if (!isForward) {
					myVector3.z = Random.Range (0f, 3f);
				} else {
					myVector3.z = Random.Range (-3f, 0f);
				}
				this.transform.Rotate (myVector3);
			}
		}
	}

	void ghostHeadAnimation(){
		currentTime3 = Time.time;
		// Steps 0.2 units about every 0.016 s between turning points 1 unit apart: starting at y
		// 0.3 it climbs toward movePos 1.3, then movePos becomes 0.3 and it descends, and so on.
		if(currentTime3 - lastTime3 > 0.016f){
			lastTime3 = currentTime3;
			Vector3 movePosition = this.transform.position;
			if(isMoveUp){
				movePosition.y += 0.2f;
				this.transform.position = movePosition;
				if(this.transform.position.y >= movePos){
					movePos -= 1f;
					isMoveUp = false;
				}
			}else{
				movePosition.y -= 0.2f;
				this.transform.position = movePosition;
				if(this.transform.position.y <= movePos){
					movePos += 1f;
					isMoveUp = true;
				}
			}
		}
	}

	void StartStealth(){
		currentTime = Time.time;
		// Reappears within 65% of the width and half the height around the centre. BoxCollider,
		// turned off in OnTriggerEnter, is turned back on, so a further knife hit repeats the hide
		// and move without resetting smileCount.
		if(currentTime - lastTime > 0.5f){
			isStartStealth = false;
			smileSoundObject.transform.position = Camera.main.transform.position;
			myVector3.x = Random.Range(leftBottom.x * 0.65f,topRight.x * 0.65f);
			myVector3.y = Random.Range(leftBottom.y * 0.5f,topRight.y * 0.5f);
			myVector3.z = -9;
			this.transform.position = myVector3;
			if(this.transform.position.y < 1){
				isMoveUp = true;
				movePos = this.transform.position.y + 1;
			}else{
				isMoveUp = false;
				movePos = this.transform.position.y -1;
			}
			currentTime3 = Time.time;
			lastTime3 = currentTime3;
			this.gameObject.GetComponent<MeshRenderer>().enabled = true;
			this.gameObject.GetComponent<BoxCollider>().enabled = true;
		}
	}

	void StartAnimation(){
		// One-time setup: physics stops moving the head, its rotation is reset and the smile
		// AudioSource is created at the camera.
		if (!isStartAnimation) {
			isStartAnimation = true;
			
			this.gameObject.rigidbody.isKinematic = true;
			this.gameObject.rigidbody.useGravity =false;
			this.gameObject.transform.localEulerAngles = new Vector3(0f,0f,0f);
			
			smileSoundObject = new GameObject ("smileSoundObject");
			ghostHeadSound = smileSoundObject.AddComponent<AudioSource>();
			gameData script = GameObject.Find ("GameData(Clone)").GetComponent<gameData> ();
			ghostHeadSound.volume = script.gameVolume;
			ghostHeadSound.clip = ghostSmileSound;
			smileSoundObject.transform.position = Camera.main.transform.position;
			smileCount = 3;
			if(this.transform.position.y < 1){
				isMoveUp = true;
				movePos = this.transform.position.y + 1;
			}else{
				isMoveUp = false;
				movePos = this.transform.position.y -1;
			}
			currentTime3 = Time.time;
			lastTime3 = currentTime3;
		}

		gameData script2 = GameObject.Find ("GameData(Clone)").GetComponent<gameData> ();
		// Each time the clip stops, smileCount is spent on a replay; starting from 3 the clip
		// plays three times, and the stop after the third destroys the sound object and the head.
		if (ghostHeadSound != null && !ghostHeadSound.isPlaying) {
			if (smileCount > 0) {
				smileCount--;
				if (script2.isMute) {
					ghostHeadSound.volume = 0.00001f;
				} else {
					ghostHeadSound.volume = script2.gameVolume;
				}
				ghostHeadSound.Play ();
			} else {
				isGhostHeadAnimation = false;
				ghostHeadSound.Stop ();
				Destroy (smileSoundObject);
				Destroy (this.gameObject);
			}
		}

		// No bobbing while hidden.
		if (!isStartStealth) {
			ghostHeadAnimation ();
		}

		currentTime2 = Time.time;
		// createFruitTime and lastTime2 start at 0, so the first fruit is thrown as soon as the
		// head is visible again; later gaps come from the level's range, 0–2 s by default.
		if (currentTime2 - lastTime2 > createFruitTime && !isStartStealth) {
			CreateFruit ();
			lastTime2 = currentTime2;
			float time3 = 0;
			float time4 = 2;
			if(script2.level == 2){
				time3 = 1.5f;
				time4 = 2.5f;
			}else if(script2.level == 3){
				time3 = 1f;
				time4 = 2.5f;
			}else if(script2.level == 4){
				time3 = 0.5f;
				time4 = 2f;
			}else if(script2.level == 5){
				time3 = 0.5f;
				time4 = 2f;
			}

			createFruitTime = Random.Range (time3, time4);
		}
	}

	void CreateFruit(){
		// Picks among the first fruitCount prefab slots; isLeft flips on each call so launches
		// alternate left and right, with an upward impulse of 40–60% of topRight.y.
		int index = Random.Range (0, fruitCount);
		
		cloneFruit = Instantiate (fruit [index], this.transform.position, Quaternion.identity) as GameObject;

		if (isLeft) {
			myVector3.x = Random.Range (leftBottom.x * 0.05f, leftBottom.x * 0.15f);
		} else {
			myVector3.x = Random.Range (topRight.x * 0.05f, topRight.x * 0.15f);
		}
		isLeft = !isLeft;
		myVector3.y = Random.Range (topRight.y * 0.4f, topRight.y * 0.6f);
		myVector3.z = 0;
		cloneFruit.rigidbody.AddForce (myVector3,ForceMode.Impulse);
		myVector3.x = 0;
		myVector3.y = 0;
		myVector3.z = Random.Range(-120,120);
		cloneFruit.transform.localEulerAngles = myVector3;
		cloneFruit.GetComponent<hitFruit>().createPos = 0;
		if(myVector3.z >= 0){
			cloneFruit.GetComponent<hitFruit>().isForward = true;
		}else{
			cloneFruit.GetComponent<hitFruit>().isForward = false;
		}
	}

	void OnTriggerEnter(Collider other){
		if (!isHit) {
			// Turning off the collider stops further triggers until StartStealth turns it back on.
			if (other.tag == "knife") {
				isHit = true;

				this.gameObject.GetComponent<BoxCollider>().enabled = false;
			}
		}
	}
}
