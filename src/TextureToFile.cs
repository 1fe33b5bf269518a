/*
 * Saves screen captures and alpha-keyed copies of Texture1 as PNG files in the folder above
 * Application.dataPath, driven by key presses checked in LateUpdate. S starts a coroutine that
 * reads TextureRect of the finished frame into a temporary texture and writes it under the first
 * unused numbered name. D and L copy Texture1's pixels, set alpha to zero on pixels that match or
 * fall below a chosen colour, and write the result over a file named after Texture1.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;



public class TextureToFile:MonoBehaviour
{
	public Texture2D Texture1;
	public string Texture1name;
	public Rect TextureRect;
	public int nameIndex;

	public Color clearColor;
	public Color lessColor;

	public string fileType=".png";
	// Use this for initialization
	void Start ()
	{
		Texture1name = string.Empty;

		TextureRect.x = 0f;
		TextureRect.y = 0f;
		// The capture rectangle starts as the whole screen, so S saves a full-screen image unless
		// TextureRect is changed afterwards.
		TextureRect.width = Screen.width;
		TextureRect.height = Screen.height;

	}
	
	// LateUpdate is called once per frame
	void LateUpdate ()
	{
		if (Input.GetKeyDown(KeyCode.S))
		{
			StartCoroutine(ScreenToTexture2d(TextureRect));

		}

		if(Input.GetKeyDown(KeyCode.D))
		{
			ClearTextureColor(clearColor);
		}

		if(Input.GetKeyDown(KeyCode.L))
		{
			ClearLessColor(lessColor);
		}
	}
	IEnumerator ScreenToTexture2d(Rect screenRect)
	{

	

		// ReadPixels copies from the current render target, so the coroutine waits until this
		// frame has finished rendering before reading.
		yield return new WaitForEndOfFrame();
		Texture2D t = new Texture2D(Convert.ToInt32(screenRect.width), Convert.ToInt32(screenRect.height));
		t.ReadPixels(screenRect, 0, 0,true);
		string s;
		// Pre-increments nameIndex until the path is free: with screen_1 and screen_2 already
		// present and nameIndex at 0, the loop stops at screen_3.
		do
		{
			nameIndex++;
			s = Application.dataPath + "/../"+"screen_"+nameIndex+fileType;
		}
		while (File.Exists(s));

		if(fileType==".png")
		{
			byte[] byt = t.EncodeToPNG();
			File.WriteAllBytes(s, byt);
		}

		else if( fileType==".jpg")
		{
		}
		Destroy(t);
		Debug.Log("screenToTexture2d file name:" + s);
	}


	void ClearTextureColor(Color c)
	{
		Texture2D output=new Texture2D(Texture1.width,Texture1.height);

		Color[] TextureColors=Texture1.GetPixels();
		for (int i= 0;i<TextureColors.Length ;i++)
		{
			// Exact float comparison on red, green and blue only; the pixel's own alpha plays no
			// part in the match.
			if(TextureColors[i].r==c.r&&TextureColors[i].g==c.g&&TextureColors[i].b==c.b)
			{
				TextureColors[i].a=0.0f;
			}

			
		}
		output.SetPixels(TextureColors);
		output.Apply ();

		if(fileType==".png")
		{
			byte[] byt2 = output.EncodeToPNG();


			File.WriteAllBytes( Application.dataPath+"/../"+Texture1.name+fileType,byt2);
		}
		else if(fileType==".jpg")
		{


		}

		Destroy (output);
		Debug.Log("clear Texture Color :"+c.ToString());

	}

	void ClearLessColor(Color c)
	{

		// Works on a copy of Texture1, as ClearTextureColor does, so the copy can be destroyed
		// after saving while Texture1 stays for the next press.
		Texture2D output=new Texture2D(Texture1.width,Texture1.height);
		
		Color[] TextureColors=Texture1.GetPixels();
		
		for (int i= 0;i<TextureColors.Length ;i++)
		{
			// Strictly below c on all three channels: with c at 0.2 grey, a pixel of (0.1, 0.1,
			// 0.3) stays opaque.
			if(TextureColors[i].r<c.r&&TextureColors[i].g<c.g&&TextureColors[i].b<c.b)
			{
				TextureColors[i].a=0.0f;

			}
			
			
		}
		output.SetPixels(TextureColors);
		
		
		output.Apply ();
		
		if(fileType==".png")
		{
			byte[] byt2 = output.EncodeToPNG();
			
			File.WriteAllBytes( Application.dataPath+"/../"+Texture1.name+fileType,byt2);
		}
		else if(fileType==".jpg")
		{
			
		}

		
		Destroy( output);
		Debug.Log("clear Texture Color :"+c.ToString());
		
	}


}
