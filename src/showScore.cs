/*
 * Keeps the in-play score from counters that are set from outside and drained each Update: gold
 * apple hits add 15, hamster hits take 5 without going below zero, and a timed knife combo adds a
 * bonus. Each award spawns a copy of addOrDecObject showing a popup texture centred on the hit's
 * screen position; copies are kept in a five-slot ring and destroyed after one second. In mode 1
 * it also sets gameMode.addLife when enough score is gained. OnGUI draws the score with an
 * eleven-cell digit strip.
 */
using UnityEngine;

public class showScore : MonoBehaviour {
	public int score;
	public int addOrDec;
	public bool quickKnife;
	public int hitGoldApple;
	public int hitHamster;
	
	public int timeScore;
	float currentTime;
	float lastTime;
	
	float currentTime2;
	float lastTime2;
	
	public Texture kiwiTexture;
	public Texture xTexture;
	string digitScore;
	public Texture2D digitTexture;
	
	public Texture2D[] addOrDecTexture=new Texture2D[5];
	public GameObject addOrDecObject;
	GameObject[] myAddOrDec=new GameObject[5];
	
	int index;
	// Use this for initialization
	void Start () {
		digitScore="0";
		score=0;
		addOrDec=0;
		timeScore=0;
		quickKnife=false;
		hitGoldApple=0;
		hitHamster=0;
		currentTime=Time.time;
		lastTime=currentTime;
		
		currentTime2=Time.time;
		lastTime2=currentTime2;
		
		addOrDecObject.audio.volume=GameObject.Find("GameData(Clone)").GetComponent<gameData>().gameVolume;
	}
	
	// Update is called once per frame
	void Update () {
		gameData GD=GameObject.Find("GameData(Clone)").GetComponent<gameData>();
		gameMode GM=GameObject.Find("GameObjectScript").GetComponent<gameMode>();
		Vector3 text3DPos=new Vector3(0,0,-9);
		Rect text3DRect=new Rect(0,0,0,0);
		Vector3 hPos=Camera.main.WorldToScreenPoint(GD.hitPosition);
		if(GD.isMute){
			addOrDecObject.audio.enabled=false;
		}else{
			addOrDecObject.audio.enabled=true;
		}
		
		while(hitGoldApple>0){
			hitGoldApple--;
			score+=15;
			text3DPos=hPos;
			// The texture is set on the source object before Instantiate so the copy carries it.
			// The slot's old popup is destroyed first if still alive, and index wraps from 4 back
			// to 0.
			addOrDecObject.guiTexture.texture=addOrDecTexture[4];
			if(myAddOrDec[index]!=null){
				Destroy(myAddOrDec[index]);
			}
			myAddOrDec[index]=Instantiate(addOrDecObject,new Vector3(0,0,-9),Quaternion.identity)as GameObject;
			text3DRect.height=Screen.height*0.15f;
			// Popup height is 15% of the screen and width keeps the texture's aspect; for example,
			// a 600-pixel-high screen and a 256 by 128 texture give 90 by 180.
			text3DRect.width=text3DRect.height/addOrDecTexture[4].height*addOrDecTexture[4].width;
			text3DRect.x=text3DPos.x-text3DRect.width/2;
			text3DRect.y=text3DPos.y-text3DRect.height/2;
			myAddOrDec[index].guiTexture.pixelInset=text3DRect;
			Destroy(myAddOrDec[index],1);
			
			index++;
			if(index==5)
				index=0;
		}
		
		while(hitHamster>0){
			hitHamster--;
			score-=5;
			if(score<0)score=0;
			text3DPos=hPos;
			addOrDecObject.guiTexture.texture=addOrDecTexture[0];
			// Audio is switched off on the source object so the penalty popup copy is silent.
			addOrDecObject.audio.enabled=false;
			if(myAddOrDec[index]!=null){
				Destroy(myAddOrDec[index]);
			}
			myAddOrDec[index]=Instantiate(addOrDecObject,new Vector3(0,0,-9),Quaternion.identity)as GameObject;
			text3DRect.height=Screen.height*0.15f;
			text3DRect.width=text3DRect.height/addOrDecTexture[0].height*addOrDecTexture[0].width;
			text3DRect.x=text3DPos.x-text3DRect.width/2;
			text3DRect.y=text3DPos.y-text3DRect.height/2;
			myAddOrDec[index].guiTexture.pixelInset=text3DRect;
			Destroy(myAddOrDec[index],1);
			
			index++;
			if(index==5)
				index=0;
		}
		
		// A combo window opens when inputState is 1 and closes after more than 3 seconds or when
		// inputState is 4. The addOrDec count gathered inside it picks the bonus: for example, 5
		// gives +8 and popup texture 2, and fewer than 4 gives nothing.
		if(quickKnife){
			currentTime=Time.time;
			if(currentTime-lastTime>3 || GD.inputState==4){
				bool isShowAddOrDec=false;
				//hit 6 kiwi,text show 6 Great
				if(addOrDec>=6){
					score+=10;
					text3DPos=hPos;
					addOrDecObject.guiTexture.texture=addOrDecTexture[3];
					addOrDecObject.audio.enabled=true;
					isShowAddOrDec=true;
					
					//generate life
					if(GD.gameMode==1 && GM.life<6){
						// A six-hit combo in mode 1 with fewer than 6 lives grants a life at once
						// and restarts the score baseline and the 10-second window.
						GM.addLife=true;
						timeScore=score;
						lastTime2=currentTime2;
					}
				//hit 5 kiwi,text show 5 Great
				}else if(addOrDec>=5){
					score+=8;
					text3DPos=hPos;
					addOrDecObject.guiTexture.texture=addOrDecTexture[2];
					addOrDecObject.audio.enabled=true;
					isShowAddOrDec=true;
				//hit 4 kiwi,text show 4 Great
				}else if(addOrDec>=4){
					score+=5;
					text3DPos=hPos;
					addOrDecObject.guiTexture.texture=addOrDecTexture[1];
					addOrDecObject.audio.enabled=true;
					isShowAddOrDec=true;
					
				}
				// The counter and flag are cleared whether or not a bonus was given, so the next
				// inputState of 1 starts a fresh window.
				addOrDec=0;
				quickKnife=false;
				
				if(isShowAddOrDec){
					
					if(GD.isMute){
						addOrDecObject.audio.enabled=false;
					}
					if(myAddOrDec[index]!=null){
						Destroy(myAddOrDec[index]);
					}
					myAddOrDec[index]=Instantiate(addOrDecObject,new Vector3(0,0,-9),Quaternion.identity)as GameObject;
					text3DRect.height=Screen.height*0.15f;
					text3DRect.width=(text3DRect.height/(addOrDecObject.guiTexture.texture.height))*(addOrDecObject.guiTexture.texture.width);
					text3DRect.x=text3DPos.x-text3DRect.width/2;
					text3DRect.y=text3DPos.y-text3DRect.height/2;
					myAddOrDec[index].guiTexture.pixelInset=text3DRect;
					Destroy(myAddOrDec[index],1);
					
					index++;
					if(index==5)
						index=0;
				}
				
			}
		}else{
			if(GD.inputState==1){
				quickKnife=true;
				currentTime=Time.time;
				lastTime=currentTime;
			}
		}
		
		digitScore=score.ToString();
		
	
		//generate life
		if(GD.gameMode==1){
			currentTime2=Time.time;
			if(currentTime2-lastTime2>10f){
				lastTime2=currentTime2;
				if(score-timeScore>50 && GM.life<6){
					GM.addLife=true;
				}
				timeScore=score;			
			}else{
				if(score-timeScore>50 && GM.life<6){
					GM.addLife=true;
					timeScore=score;
					lastTime2=currentTime2;
				}
			}
		}
		
	}
	
	
	void OnGUI(){
		
		GUI.color=Color.yellow;
		GUI.DrawTexture(new Rect(Screen.width*0.007f,Screen.height*0.01f,Screen.width*0.089f,Screen.height*0.11f),kiwiTexture);
		GUI.DrawTexture(new Rect(Screen.width*0.094f,Screen.height*0.021f,Screen.width*0.052f,Screen.height*0.085f),xTexture);
		
		float digitPosx=Screen.width*0.146f;
		float digitPosy=Screen.height*0.018f;
		float digitWidth=Screen.width*0.03f;
		float digitHeight=Screen.height*0.1f;
		int digit;
		Rect r;
		float scalex=(1f/11f);
		for(int i=0;i<digitScore.Length;i++){
			// Each character code minus 48 selects its cell of the 11-cell strip, with digits one
			// width apart starting at 14.6% of screen width.
			digit=System.Convert.ToInt32(digitScore[i])-48;
			r=new Rect(digit*scalex,0,scalex,1);
			GUI.DrawTextureWithTexCoords(new Rect(digitPosx+i*digitWidth,digitPosy,digitWidth,digitHeight),digitTexture,r);
		}
	}
}
