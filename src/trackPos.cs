/*
 * Moves this object and its trail to the touch whose id is fingerId, while isUsing is set and the
 * game is unpaused. Ending, cancelling or losing that touch releases it: fingerId resets to -10,
 * the capsule collider is disabled and the trail collapses.
 */
using UnityEngine;

public class trackPos : MonoBehaviour {
	public bool isUsing;
	public int fingerId=-10;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		showButton sb=GameObject.Find("GameObjectScript").GetComponent<showButton>();
		if(!sb.isPause){
			if(isUsing){
				getTouchInput();
			}
		}
	}
	
	void getTouchInput(){
		Vector3 touchPosition;
		bool isUsed=false;
		CapsuleCollider colCapsule= gameObject.GetComponent<CapsuleCollider>();
		TrailRenderer tr= gameObject.GetComponent<TrailRenderer>();
		
		Touch[] myTouch=Input.touches;
		
		for(int i=0;i<Input.touchCount;i++){
			if(fingerId==myTouch[i].fingerId){
				isUsed=true;
				if(myTouch[i].phase==TouchPhase.Ended || myTouch[i].phase==TouchPhase.Canceled){
					fingerId=-10;
					isUsing=false;
					colCapsule.enabled=false;
					tr.time=0;
					tr.startWidth=0;
				}else if(myTouch[i].phase==TouchPhase.Moved || myTouch[i].phase==TouchPhase.Began){
					Vector3 touchInputPosition=new Vector3(myTouch[i].position.x,myTouch[i].position.y,0);
					touchPosition=Camera.main.ScreenToWorldPoint(touchInputPosition);
					touchPosition.z=-6;
					transform.position=touchPosition;
					// On the first tracked frame the trail is moved to the touch before the
					// collider is enabled; later frames lengthen the trail to 0.6 seconds and play
					// its animation.
					if(!colCapsule.enabled){
						tr.transform.position=touchPosition;
						colCapsule.enabled=true;
					}else{
						tr.time=0.6f;
						Animation trailAnimation=tr.GetComponent<Animation>();
						trailAnimation.enabled=true;
						trailAnimation.Play();
					}
				}
				break;
			}
		}
		// If no current touch has fingerId, the object is released the same way and the trail
		// animation is also disabled.
		if(!isUsed){
			fingerId=-10;
			isUsing=false;
			colCapsule.enabled=false;
			tr.time=0;
			tr.startWidth=0;
			tr.GetComponent<Animation>().enabled=false;
		}
	}
}
