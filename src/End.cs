/*
 * Builds the end-of-round screen from the shared gameData object. Start saves a new best for the
 * current mode, reloads the ranking, switches the background music to the menu clip and picks a
 * button font by screen width. OnGUI then redraws every frame: a full-screen background, a centred
 * panel showing the score and the mode's ranking digit by digit from an eleven-cell strip texture,
 * and a main-menu button. Both the button and the Escape key load the Start scene, and
 * gameData.showGUI is called last so what it draws sits on top.
 */
using UnityEngine;

public class end : MonoBehaviour {
	public GUIStyle BgButton;
	public Texture2D background;
	public Texture2D knifeLight;
	public Texture2D scoreTex;
	public Texture2D rankingTex;
	public Texture2D mainMenuTex;
	public Texture2D hamster;
	public Texture2D digitTexture;
	public Font smallFont;
	public Font bigFont;
	
	// Use this for initialization
	void Start () {
		gameData GD=GameObject.Find("GameData(Clone)").GetComponent<gameData>();
		
		// Saved scores are written only for a new best in this mode. They are updated, then
		// sorted; the mode's ranking is then reloaded from the file whatever the score.
		if(GD.userScore>GD.modeHighestScore[GD.gameMode]){
			GD.UpdateScore();
			GD.DescendingOrder();
		}
		GD.GetUserData();
		
		// When muted, the clip is only swapped and not played, so it stays silent; otherwise the
		// current music is stopped before the swap and then restarted.
		if(GD.isMute){
			GD.bgSound.clip=GD.menuAudio;
		}else{
			GD.bgSound.Stop();
			GD.bgSound.clip=GD.menuAudio;
			GD.bgSound.Play();
		}
		
		// Screens narrower than 1200 pixels get the small font; for example, 1024 wide uses
		// smallFont and 1280 uses bigFont.
		if(Screen.width<1200){
			BgButton.font=smallFont;
		}else{
			BgButton.font=bigFont;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape)){
			Application.LoadLevel("Start");
		}
	}
	
	void OnGUI(){
		float x=Screen.width/2;
		
		gameData GD=GameObject.Find("GameData(Clone)").GetComponent<gameData>();
		
		Rect background2D = new Rect(0,0,0,0);
		
		background2D.width=Screen.width;
		background2D.height=Screen.height;
		background2D.x=0;
		background2D.y=0;
		GUI.DrawTexture(background2D,background);
		
		
		// The panel is 80% by 50% of the screen, centred horizontally and 5% from the top; every
		// rect up to EndGroup is relative to this group's corner.
		background2D.width=Screen.width*0.8f;
		background2D.height=Screen.height*0.5f;
		background2D.x=x-background2D.width/2;
		background2D.y=Screen.height*0.05f;
		GUI.BeginGroup(background2D);
		
		Rect texSize = new Rect(0,0,0,0);
		texSize.width=background2D.width;
		texSize.height=background2D.height*0.15f;
		texSize.x=0;
		texSize.y=0;
		
		GUI.DrawTexture(texSize,knifeLight);
		
		texSize.width=background2D.width*0.2f;
		texSize.height=background2D.height*0.6f;
		texSize.x=background2D.width*0.1f;
		texSize.y=background2D.height*0.2f;
		
		
		GUI.DrawTexture(texSize,hamster);
		
		GUI.color=Color.yellow;
		texSize.width=background2D.width*0.3f;
		texSize.height=background2D.height*0.25f;
		texSize.x=background2D.width*0.29f;
		texSize.y=background2D.height*0.2f;
		GUI.DrawTexture(texSize,scoreTex);
		
		// digitTexture is read as 11 equal horizontal cells. Cell 10 is drawn once before the
		// number, then each character's code minus 48 picks its cell, so a score of 305 uses u
		// offsets 3/11, 0/11 and 5/11.
		float scalex=(1f/11f);
		int digit;
		int length;
		string digitScore=GD.userScore.ToString();
		length=digitScore.Length;
		
		texSize.width=background2D.width*0.05f;
		texSize.height=background2D.height*0.2f;
		texSize.x=background2D.width*0.29f+background2D.width*0.3f;
		texSize.y=background2D.height*0.23f;
		Rect r;
		r=new Rect(10*scalex,0,scalex,1);
		GUI.DrawTextureWithTexCoords(new Rect(texSize.x,texSize.y,texSize.width,texSize.height),digitTexture,r);
		texSize.x+=texSize.width;
		for(int i=0;i<length;i++){
			digit=System.Convert.ToInt32(digitScore[i])-48;
			r=new Rect(digit*scalex,0,scalex,1);
			GUI.DrawTextureWithTexCoords(new Rect(texSize.x+i*texSize.width,texSize.y,texSize.width,texSize.height),digitTexture,r);
		}
		
		texSize.width=background2D.width*0.3f;
		texSize.height=background2D.height*0.25f;
		texSize.x=background2D.width*0.29f;
		texSize.y=background2D.height*0.5f;
		GUI.DrawTexture(texSize,rankingTex);
		
		digitScore=GD.modeRanking[GD.gameMode].ToString();
		length=digitScore.Length;
		
		
		texSize.x=background2D.width*0.29f+background2D.width*0.3f;
		texSize.y=background2D.height*0.53f;
		texSize.width=background2D.width*0.05f;
		texSize.height=background2D.height*0.2f;
		r=new Rect(10*scalex,0,scalex,1);
		GUI.DrawTextureWithTexCoords(new Rect(texSize.x,texSize.y,texSize.width,texSize.height),digitTexture,r);
		texSize.x+=texSize.width;
		for(int i=0;i<length;i++){
			digit=System.Convert.ToInt32(digitScore[i])-48;
			r=new Rect(digit*scalex,0,scalex,1);
			GUI.DrawTextureWithTexCoords(new Rect(texSize.x+i*texSize.width,texSize.y,texSize.width,texSize.height),digitTexture,r);
		}
		
		// Colour goes back to white so the lower band and the button are not tinted yellow.
		GUI.color=Color.white;
		texSize.width=background2D.width;
		texSize.height=background2D.height*0.15f;
		texSize.x=0;
		texSize.y=background2D.height*0.86f;
		
		GUI.DrawTexture(texSize,knifeLight);
		
		GUI.EndGroup();
		
		
		
		// Button height is 12% of the screen and its width is 130 texels at that scale; for
		// example, screen height 800 and a 64-pixel background give scale 1.5 and a 195 by 96
		// button.
		float scale=Screen.height*0.12f/BgButton.normal.background.height;
		float buttonWidth=130*scale;
		float buttonHeight=Screen.height*0.12f;
		texSize.width=buttonWidth;
		texSize.height=buttonHeight;
		texSize.x=x-texSize.width/2;
		texSize.y=Screen.height*0.6f;
		if(GUI.Button(texSize,string.Empty,BgButton)){
			Application.LoadLevel("Start");
		}
		
		float textHeight=buttonHeight*0.5f;
		scale=textHeight/mainMenuTex.height;
		float textWidth=mainMenuTex.width*scale;
		
		// The label is drawn after the button so it appears on top, at half the button height with
		// its aspect kept, centred on the button.
		GUI.DrawTexture(new Rect(texSize.x+texSize.width*0.5f-textWidth/2,texSize.y+texSize.height*0.5f-textHeight/2,textWidth,textHeight),mainMenuTex);
		
		
		GD.showGUI();
	}
}
