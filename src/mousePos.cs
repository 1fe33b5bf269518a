/*
 * Start scales the background once so that its projected bounds fill the screen. While not paused,
 * each frame gives every new touch the fingerId of the first of the two knifeLight objects whose
 * trackPos is free, and ignores touches once both are in use.
 */
using UnityEngine;

public class mousePos : MonoBehaviour {

	public GameObject background;
	public GameObject[] knifeLight=new GameObject[2];

	// Use this for initialization
	void Start () {
		Vector3 bgMin = Camera.main.WorldToScreenPoint (background.renderer.bounds.min);
		Vector3 bgMax = Camera.main.WorldToScreenPoint (background.renderer.bounds.max);
		// Assigned rather than multiplied, so a background spanning 400 of 800 pixels gets x scale
		// 2. The result is only exact if its starting scale was 1.
		Vector3 myscale = new Vector3 (Screen.width / (bgMax.x - bgMin.x), Screen.height / (bgMax.y - bgMin.y), 1);
		background.transform.localScale = myscale;
	}
	
	// Update is called once per frame
	void Update () {
		showButton button = GameObject.Find ("GameObjectScript").GetComponent<showButton> ();
		if (!button.isPause) {
			getTouchInput();
		}
	}

	void getTouchInput(){
		int i=0;
		foreach (Touch myTouch in Input.touches) {
			if (myTouch.phase == TouchPhase.Began) {
				for(i=0;i<2;i++){
					trackPos myTrack = knifeLight[i].GetComponent<trackPos>();
					if(myTrack.isUsing==false){
						myTrack.fingerId=myTouch.fingerId;
						myTrack.isUsing=true;
						break;
					}
				}
			}
		}
	}


}
