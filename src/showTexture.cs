/*
 * Draws xTexture tinted with myColor at x, y on each GUI pass. With isLife set, Start makes it a
 * square 11% of screen height, placed xOffset widths left of 98% of the screen width.
 */
using UnityEngine;

public class showTexture : MonoBehaviour {
	public float x;
	public float y;
	public int xOffset;
	public float scalex=0.77f;
	public Color myColor;
	
	public Texture2D xTexture;
	public bool isLife;
	public float width;
	public float height;
	// Use this for initialization
	void Start () {
		
		if(isLife){
			width=Screen.height*0.11f;
			height=width;
			x=Screen.width*0.98f-xOffset*width;
		}
	}
	
	void OnGUI(){
		GUI.color=myColor;
			
		GUI.DrawTexture(new Rect(x,y,width,height),xTexture);
	}
}
