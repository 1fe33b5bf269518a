using UnityEngine;

/// <summary>
/// Pause menu and the level's background music; other scripts read isPause to freeze play.
/// </summary>
public class showButton : MonoBehaviour {

	public GUIStyle PauseButton;
	public GUIStyle MenuButton;
	public GUIStyle RegainButton;
	public GUIStyle RestartButton;

	public bool isPause=false;
	bool isBgSoundPause=false;

	// Use this for initialization
	void Start () {
		gameData data = GameObject.Find ("GameData(Clone)").GetComponent<gameData> ();
		// When muted the level clip is only loaded, so it is ready if sound comes back on.
		if (data.isMute) {
			data.bgSound.clip = data.levelAudio;
		}else{
			data.bgSound.Stop ();
			data.bgSound.clip = data.levelAudio;
			data.bgSound.Play();
		}
	}
	
	// Update is called once per frame
	void Update () {
		gameData data = GameObject.Find ("GameData(Clone)").GetComponent<gameData> ();
		// The back key pauses the same way as the pause button.
		if (Input.GetKeyDown(KeyCode.Escape)){
			isPause = true;
			// Remembers whether music was playing, so resume restarts it only then.
			if(data.bgSound.isPlaying){
				isBgSoundPause = true;
				data.bgSound.Pause();
			}
			// Zero timeScale halts physics and timed destruction while paused.
			Time.timeScale = 0;
		}
	}

	void OnGUI(){
		gameData data = GameObject.Find ("GameData(Clone)").GetComponent<gameData> ();
		Rect rect = new Rect (0,0,0,0);
		Rect rect1 = new Rect (0,0,0,0);
		if (!isPause) {
			data.showGUI ();
			rect.width = Screen.width*0.1f;
			rect.height = rect.width;
			rect.x=Screen.width-rect.width;
			rect.y=Screen.height-rect.height;
			if (GUI.Button (rect,"",PauseButton)){
				isPause=true;
				if(data.bgSound.isPlaying){
					isBgSoundPause=true;
					data.bgSound.Pause();
				}
				Time.timeScale=0;
			}
		}
		if (isPause) {
			rect1.x = 0;
			rect1.y = 0;
			rect1.width=Screen.width;
			rect1.height=Screen.height;
			GUI.Box(rect1,"");
			rect.width = Screen.width*0.6f;
			rect.height = rect.width/3;
			rect.x=(Screen.width-rect.width)/2;
			rect.y=(Screen.height-rect.height)/2;
			GUI.BeginGroup(rect);
			rect1.x = rect.height*0.1f;
			rect1.y = rect1.x;
			rect1.width = rect.height*0.8f;
			rect1.height = rect.height*0.8f;
			if (GUI.Button (rect1,"", MenuButton)){
				// timeScale is reset before loading because it carries over to the next scene.
				Time.timeScale=1;
				if(data.isMute){
					data.bgSound.Stop();
					data.bgSound.clip=data.menuAudio;
				}else{
					data.bgSound.Stop();
					data.bgSound.clip=data.menuAudio;
					data.bgSound.Play();
				}
				Application.LoadLevel("Start");
			}
			rect1.x = rect1.x+rect.height;
			if (GUI.Button (rect1,"", RegainButton)){
				isPause=false;
				// isBgSoundPause is cleared once the music restarts, so a later resume plays music
				// only if it was playing at that pause.
				if(isBgSoundPause){
					data.bgSound.Play();
					isBgSoundPause=false;
				}
				Time.timeScale=1;
			}
			rect1.x = rect1.x+rect.height;
			if (GUI.Button (rect1,"", RestartButton)){
				if(isBgSoundPause){
					data.bgSound.Play();
				}
				Time.timeScale=1;
				Application.LoadLevel("Level1");
			}
			GUI.EndGroup();
		}
	}
	/// <summary>
	/// Going to the background pauses the game with the music paused too; the call with a
	/// not-paused status, on resume or at launch, changes nothing.
	/// </summary>
	void OnApplicationPause(bool pauseStatus){
		if(!pauseStatus){
			return;
		}
		gameData data = GameObject.Find ("GameData(Clone)").GetComponent<gameData> ();
		isPause = true;
		if(data.bgSound.isPlaying){
			isBgSoundPause = true;
			data.bgSound.Pause();
		}
		Time.timeScale = 0;
	}
}
