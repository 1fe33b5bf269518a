/*
 * Runs the round's end condition chosen by gameMode in the GameData object. Mode 0 is a countdown
 * parsed from its minutes and seconds strings and drawn as MM:SS in OnGUI; mode 1 is a life
 * counter shown by knife icons. When the countdown reaches 0:00 or life drops to 1, the showScore
 * score is copied into GameData and the End scene is loaded. In mode 1, setting addLife from
 * outside restores one icon, launches a short-lived Sphere2 trail and plays this object's audio.
 */
using UnityEngine;

public class gameMode : MonoBehaviour {
	public int life;
	public bool addLife;

	public Texture2D digitTexture;
	public GameObject[] knife=new GameObject[5];
	public GameObject Sphere2;
	private GameObject[] knifeTrail=new GameObject[2];
	private int index;

	private int minutes;
	private int seconds;

	private float currentTime;
	private float lastTime;

	// Use this for initialization
	void Start () {
		gameData script = GameObject.Find ("GameData(Clone)").GetComponent<gameData> ();
		if (script.gameMode == 0) {
			if (script.minutes.Length == 1) {
				// Subtracting 48, the code of '0', turns a digit character into its value; only
				// one- or two-character strings are read, so "12" gives 1*10 + 2.
				minutes = System.Convert.ToInt32 (script.minutes [0]) - 48;
			} else {
				minutes = (System.Convert.ToInt32 (script.minutes [0]) - 48) * 10 + (System.Convert.ToInt32 (script.minutes [1]) - 48);
			}

			if (script.seconds.Length == 1) {
				seconds = System.Convert.ToInt32 (script.seconds [0]) - 48;
			} else {
				seconds = (System.Convert.ToInt32 (script.seconds [0]) - 48) * 10 + (System.Convert.ToInt32 (script.seconds [1]) - 48);
			}

			currentTime = Time.time;
			lastTime = currentTime;
		} else if (script.gameMode == 1) {
			life = 6;
			for(int i = 0;i<5;i++){
				knife[i].active = true;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		gameData script = GameObject.Find ("GameData(Clone)").GetComponent<gameData> ();
		showScore showScoreScript = GameObject.Find ("GameObjectScript").GetComponent<showScore>();
		if (script.gameMode == 0) {
			currentTime = Time.time;
			// One tick per elapsed second: from 1:00 the next tick gives 0:59, and a tick at 0:00
			// ends the round.
			if (currentTime - lastTime >= 1) {
				lastTime = currentTime;
				if (seconds > 0) {
					seconds--;
				} else {
					if (minutes > 0) {
						minutes--;
						seconds = 59;
					} else {
						script.userScore = showScoreScript.score;
						Application.LoadLevel ("End");
					}
				}
			}
		} else if (script.gameMode == 1) {
			if (addLife) {
				// The icon for life i is knife[5 - i], so with life 4 knife[1] turns white and
				// life becomes 5.
				showTexture icon = knife [5 - life].GetComponent<showTexture> ();
				icon.myColor = Color.white;
				life++;
				addLife = false;
				// The trail starts at the icon's right edge at the top of the screen and is pushed
				// toward the icon's lower-left corner with a unit-length impulse scaled by 3.
				Vector3 newPos = Camera.main.ScreenToWorldPoint (new Vector3 (icon.x+icon.width,Screen.height,-9));
				Vector3 targetPos = Camera.main.ScreenToWorldPoint (new Vector3 (icon.x ,Screen.height-icon.height,-9));
				newPos.z = -9;
				targetPos.z = -9;
				// knifeTrail holds two slots used in turn; a slot's old trail is destroyed before
				// reuse, and each trail also destroys itself after one second.
				if(knifeTrail[index] != null){
					Destroy(knifeTrail[index]);
				}
				knifeTrail[index] = Instantiate(Sphere2, newPos, Quaternion.identity) as GameObject;
				knifeTrail[index].active = true;
				targetPos-=newPos;
				targetPos.Normalize();
				knifeTrail[index].rigidbody.AddForce(targetPos*3,ForceMode.Impulse);
				if(!script.isMute){
					this.gameObject.audio.enabled = true;
					this.gameObject.audio.volume = script.gameVolume;
					this.gameObject.audio.Play();
				}
				Destroy(knifeTrail[index],1.0f);
				index +=1;
				if(index == 2){
					index = 0;
				}
			}
			
			if (life < 6) {
				// Colours knife[5 - life] down to knife[0] red, one icon for each life below 6.
				for (int i = life; i < 6; i++) {
					showTexture icon = knife [5 - i].GetComponent<showTexture> ();
					icon.myColor = Color.red;
				}
			}
			if (life == 1) {
				script.userScore = showScoreScript.score;
				Application.LoadLevel ("End");
			}
			// Audio is disabled once it finishes and re-enabled before the next Play.
			if(!this.gameObject.audio.isPlaying){
				this.gameObject.audio.enabled = false;
			}
		}
	}

	void OnGUI()
	{
		gameData script = GameObject.Find ("GameData(Clone)").GetComponent<gameData> ();
		if (script.gameMode == 0) {
			float x = Screen.width * 0.84f;
			float y = Screen.height * 0.018f;
	
			float width = Screen.width * 0.03f;
			float height = Screen.height * 0.1f;
			
			string digits;
			// The digit texture is split into 11 equal columns: columns 0–9 for the digits and
			// column 10 for the mark drawn between minutes and seconds.
			float textureRange = 1 / 11.0f;
			if (minutes < 10) {
				// Zero-pads to two characters so digits[1] always exists below 100.
				digits = '0' + minutes.ToString ();
			} else {
				digits = minutes.ToString ();
			}
			Rect uvRect = new Rect ((System.Convert.ToInt32 (digits [0]) - 48) * textureRange, 0, textureRange, 1);
			GUI.DrawTextureWithTexCoords (new Rect (x, y, width, height), digitTexture, uvRect);
			uvRect = new Rect ((System.Convert.ToInt32 (digits [1]) - 48) * textureRange, 0, textureRange, 1);
			GUI.DrawTextureWithTexCoords (new Rect (x+width, y, width, height), digitTexture, uvRect);
			
			uvRect = new Rect (10 * textureRange, 0, textureRange, 1);
			GUI.DrawTextureWithTexCoords (new Rect (x+width*2, y, width, height), digitTexture, uvRect);
			
			if (seconds < 10) {
				digits = '0' + seconds.ToString ();
			} else {
				digits = seconds.ToString ();
			}
			
			uvRect = new Rect ((System.Convert.ToInt32 (digits [0]) - 48) * textureRange, 0, textureRange, 1);
			GUI.DrawTextureWithTexCoords (new Rect (x+width*3, y, width, height), digitTexture, uvRect);
			uvRect = new Rect ((System.Convert.ToInt32 (digits [1]) - 48) * textureRange, 0, textureRange, 1);
			GUI.DrawTextureWithTexCoords (new Rect (x+width*4, y, width, height), digitTexture, uvRect);
		}
	}
}
