/*
 * Draws a two-page settings screen with Unity's immediate-mode GUI and applies the edits to the
 * shared gameData object and to the mainMenu component on the same GameObject. Page 1 edits the
 * player name, switches or deletes players and sets the two volumes. Page 2 picks a level from 1
 * to 5 and the timer minutes and seconds as text. The save button validates the name and time,
 * normalises the time strings, then selects an existing player by name or creates a new one, up to
 * nine. Any failure is reported by filling mainMenu's dialog fields. showGameSet must run inside
 * OnGUI and returns true only on a frame where saving succeeded.
 */
using UnityEngine;
using System;

public class gameSet: MonoBehaviour
{
	/// <summary>
	/// Stored in mainMenu.backPage whenever this screen raises a warning dialog.
	/// </summary>
	public const int GameSetPage =2;
	public GUIStyle myLabel;
	public GUIStyle myTextArea;
	public GUIStyle BgButton;
	public GUIStyle RadioButton;
	public GUIStyle myHorizontalSlider;
	public GUIStyle myHorizontalSliderThumb;
	public Texture2D gameSetTitle;
	public Texture2D titleBg;
	public Texture2D Radio2;	
	public Font smallFont;
	public Font bigFont;

	/// <summary>
	/// Current page, 1 or 2; the previous and next buttons keep it in that range.
	/// </summary>
	public int page=1;

	// Use this for initialization
	void Start ()
	{
		// The font is chosen once at Start with a 1200-pixel width threshold, so later resolution
		// changes do not switch it.
		if (Screen.width < 1200)
    		{
			BgButton.font = smallFont;
			myLabel.font = smallFont;
			myTextArea.font = smallFont;
  		}
		else
		{
			BgButton.font = bigFont;
			myLabel.font = bigFont;
			myTextArea.font = bigFont;
		}
	}
	
	public bool showGameSet()
	{
		float centerX = Screen.width/2;
		// Looked up by this exact object name on every call, so such an object must exist while
		// the screen is shown.
		gameData gameData = GameObject.Find("GameData(Clone)").GetComponent<gameData>();
		mainMenu mainMenu = gameObject.GetComponent<mainMenu>();
		Rect rect = new Rect(0.0f, 0.0f, 0.0f, 0.0f);
		Rect boxRect = new Rect(0.0f, 0.0f, 0.0f, 0.0f);
		bool bl = false;
		//title
		float centerWidth = Screen.width * 0.16f;
		rect.width = Screen.width * 0.6f;
		rect.height = Screen.height * 0.14f;
		rect.x = centerX - rect.width / 2;
		rect.y = Screen.height * 0.03f;
		GUI.DrawTexture(rect, titleBg);
		rect.height =  Screen.height * 0.1f;
		// Keeps the title texture's aspect ratio. On a 600-pixel-high screen the height is 60, so
		// a 300x100 texture is drawn 180 wide.
		rect.width = (rect.height / gameSetTitle.height) * gameSetTitle.width;
		rect.x = centerX - rect.width / 2;
		rect.y = Screen.height * 0.05f;
		GUI.DrawTexture(rect, gameSetTitle);
		if (Screen.width < 800)
		{
			boxRect.width = Screen.width*0.9f;
		}
		else
		{
			boxRect.width = Screen.width*0.8f;
		}
		boxRect.height = Screen.height * 0.58f;
		boxRect.x = centerX - boxRect.width / 2;
		boxRect.y = Screen.height * 0.22f;
		// Rects inside the group are relative to boxRect's top-left corner until EndGroup.
		GUI.BeginGroup(boxRect);
		GUI.Box(new Rect(0.0f, 0.0f, boxRect.width, boxRect.height), string.Empty);//boxPic
		float intervalX = boxRect.width * 0.02f;
		// Derived from the box width; myRadio uses it as the horizontal gap between options.
		float intervalY = boxRect.width * 0.02f;
		float controlWidth = boxRect.width * 0.48f;
		float controlHeight = Screen.height * 0.12f;
		float topY = Screen.height * 0.02f;
		//*****************************************
		if(page == 1){
			//user name	
			myLabel.alignment = TextAnchor.MiddleRight;
			myLabel.normal.textColor = Color.yellow;	
			rect.x = intervalX;
			rect.y = topY;
			rect.width = controlWidth;
			rect.height = controlHeight;
			GUI.Label(rect, "(a~z,A~Z,0~9)昵称:", myLabel);
			myTextArea.alignment = TextAnchor.MiddleLeft;
			myTextArea.normal.textColor = Color.white;	
			rect.x = boxRect.width * 0.5f + intervalX/2;
			rect.width = controlWidth*0.8f;
			rect.height = controlHeight;
			// Edits mainMenu.userName, limited to 15 characters. gameData's player is not touched
			// until save.
			mainMenu.userName = GUI.TextArea(rect, mainMenu.userName, 15, myTextArea);
			//next player
			rect.width = centerWidth;
			rect.height = controlHeight;
			// The next button ends at 45% of the box width and the delete button starts at 55%,
			// leaving a gap around the centre.
			rect.x = boxRect.width * 0.45f - rect.width;			
			rect.y = rect.y + controlHeight + topY;
			if (GUI.Button(rect, "下一个", BgButton))
			{//next player
				// The current player changes immediately, and the text field is overwritten with
				// that player's name, discarding anything typed.
				gameData.findNextUser();
				mainMenu.userName = gameData.userName;
			}//end if next button
			//delete player
			rect.x = boxRect.width * 0.55f;			
			rect.width = centerWidth;
			rect.height = controlHeight;
			if (GUI.Button(rect, "删除", BgButton))
			{
				// Keeps at least one player, which deleteUser relies on to select a replacement.
				if (gameData.userCount > 1)
				{
					gameData.deleteUser(mainMenu.userName);
					mainMenu.userName = gameData.userName;
				}//end if count > 1
				else
				{
					mainMenu.isShowDialog = true;
					mainMenu.isTwoButton = false;
					mainMenu.backPage = GameSetPage;
					mainMenu.leftButtonText = "确定";
					mainMenu.dialogTitle = "警告!";
					mainMenu.dialogText = "剩下最后一个玩家不能删除!";
				}//end if one player
			}//end if delete button

			//background volume
			myLabel.alignment = TextAnchor.MiddleLeft;
			myLabel.normal.textColor = Color.yellow;
			rect.x = intervalX;
			rect.y = rect.y + controlHeight + topY;
			rect.width = controlWidth;
			rect.height = controlHeight;
			GUI.Label(rect, "背景音量:", myLabel);
			
			rect.x = boxRect.width * 0.5f + intervalX/2;
			rect.width = controlWidth;
			rect.height = controlHeight;
			GUI.Label(rect, "游戏音量:", myLabel);
			
			rect.x = intervalX;
			rect.y +=controlHeight*1.3f;	
			rect.width = controlWidth*0.8f;
			rect.height = controlHeight*0.4f;
			// Writes the AudioSource volume directly, so music volume changes at once. gameVolume
			// below is only stored.
			gameData.bgSound.volume = GUI.HorizontalSlider(rect, gameData.bgSound.volume, 0.0f, 1.0f, myHorizontalSlider, myHorizontalSliderThumb);
			
			rect.width = controlWidth*0.8f;
			rect.height = controlHeight*0.4f;
			rect.x = boxRect.width * 0.5f + intervalX/2;
			gameData.gameVolume = GUI.HorizontalSlider(rect, gameData.gameVolume, 0.0f, 1.0f, myHorizontalSlider, myHorizontalSliderThumb);
		}else if(page == 2){
			//game level
			myLabel.alignment = TextAnchor.MiddleLeft;
			myLabel.normal.textColor = Color.yellow;
			rect.x = intervalX;
			rect.y = topY;
			rect.width = controlWidth;
			rect.height = controlHeight;
			GUI.Label(rect, "游戏难度:", myLabel);	
			//level
			float radioWidth = boxRect.width*0.82f/5;
			rect.x = intervalX;
			rect.y +=controlHeight;	
			rect.width = radioWidth;
			rect.height = controlHeight;					
			string[] str = {" 1", " 2", " 3", " 4", " 5"};
			// Level is stored 1-based, while radio indexes are 0-based.
			int level_value = gameData.level-1;
			level_value = myRadio(rect, 5, intervalY, str, level_value, Radio2);
			gameData.level = level_value+1;
			//time control setting
			myLabel.alignment = TextAnchor.MiddleLeft;
			myLabel.normal.textColor = Color.yellow;
			rect.x = intervalX;
			rect.y = rect.y + controlHeight + topY;
			rect.width = controlWidth;
			rect.height = controlHeight;
			GUI.Label(rect, "计时设置:", myLabel);			/****************************************************************time control*/	
			myLabel.alignment = TextAnchor.MiddleRight;
			myLabel.normal.textColor = Color.white;
			rect.x = intervalX;
			rect.y += controlHeight;
			rect.width = controlWidth*0.5f;
			rect.height = controlHeight;
			GUI.Label(rect, "(0~9)分:", myLabel);
			myTextArea.alignment = TextAnchor.MiddleLeft;
			rect.x+=controlWidth*0.52f;
			rect.width = controlWidth*0.2f;
			rect.height = controlHeight;
			// At most two characters. Whether they are digits is only checked on save.
			gameData.minutes = GUI.TextArea(rect, gameData.minutes, 2, myTextArea);

			myLabel.alignment = TextAnchor.MiddleRight;
			rect.x+=controlWidth*0.22f;
			rect.width = controlWidth*0.5f;
			rect.height = controlHeight;
			GUI.Label(rect, "(0~9)秒:", myLabel);
			myTextArea.alignment = TextAnchor.MiddleLeft;
			rect.x+=controlWidth*0.52f;
			rect.width = controlWidth*0.2f;
			rect.height = controlHeight;
			gameData.seconds = GUI.TextArea(rect, gameData.seconds, 2, myTextArea);
		}//end page2
		GUI.EndGroup();

		//previous page button
		rect.width = centerWidth;
		rect.height = controlHeight;
		rect.x = Screen.width * 0.15f;
		rect.y = Screen.height * 0.83f;
		if (GUI.Button(rect, "上一页", BgButton))
		{//go back to previous page
			if (page > 1)
			{
				page--;
			}
		}//end if go back preview page
		myLabel.normal.textColor = Color.white;
		myLabel.alignment = TextAnchor.MiddleCenter;
		rect.x += rect.width;
		rect.width = Screen.width*0.18f;
		// Shows the page indicator, for example "<1/2>".
		GUI.Label(rect, '<' + page.ToString() + "/2>", myLabel);
		rect.x += rect.width;
		rect.width = centerWidth;
		if (GUI.Button(rect, "下一页", BgButton))
		{//go to next page
			if(page < 2)
			{
				page++;
			}//end if
		}//end if go to next page

		//save button
		rect.width = centerWidth;
		rect.height = controlHeight;
		rect.x = Screen.width * 0.85f - centerWidth;
		if (GUI.Button(rect, "保存", BgButton))
		{//save	and back 
			// The name is checked before the time, so only the first failure is reported.
			bool isChar = isAllChar(mainMenu.userName);
			bool isDigit = isAllDigit(gameData.minutes);		
			
			if (isDigit)
			{
				isDigit = isAllDigit(gameData.seconds);
			}//end if isDigit
			
			if (!isChar)
			{//request name
				mainMenu.isShowDialog = true;
				mainMenu.isTwoButton = false;
				mainMenu.backPage = GameSetPage;
				mainMenu.leftButtonText = "确定";
				mainMenu.dialogTitle = "警告!";
				if (mainMenu.userName.Length == 0)
				{
					mainMenu.dialogText = "昵称不能为空!";
				}else{
					mainMenu.dialogText = "昵称只能用字母和数字(a~z,A~Z,0~9)!";
				}
				// The name field is reset to the current player's name. The time-error branch
				// below does the same even though the name was valid.
				mainMenu.userName = gameData.userName;
			}else if (!isDigit)
			{//request titme digit
				bool zeroNull = false;
				if (gameData.minutes.Length == 0 || gameData.seconds.Length == 0)
				{
					zeroNull = true;
				}
				mainMenu.isShowDialog = true;
				mainMenu.isTwoButton = false;
				mainMenu.backPage = GameSetPage;
				mainMenu.leftButtonText = "确定";
				mainMenu.dialogTitle = "警告!";
				if (zeroNull)
				{
					mainMenu.dialogText = "时间值不能为空!";
				}else{
					mainMenu.dialogText = "时间值只能是数字(0~9)!";
				}
				mainMenu.userName = gameData.userName;
			}else{
				// A single digit is padded, so "5" becomes "05".
				if (gameData.minutes.Length == 1)
				{
					gameData.minutes = '0' + gameData.minutes.ToString();
				}
				if (gameData.seconds.Length == 1)
				{
					gameData.seconds = '0' + gameData.seconds.ToString();
				}
				// Subtracting 48 (the code of '0') gives the leading digit's value. A leading 6 or
				// more clamps the whole value to "59", so "75" becomes "59" while "45" is kept;
				// minutes are capped the same way.
				int number = Convert.ToInt32(gameData.minutes[0])-48;
				if (number >= 6)
				{
					gameData.minutes = "59";
				}
				number = Convert.ToInt32(gameData.seconds[0])-48;
				if (number >= 6)
				{
					gameData.seconds = "59";
				}
				//check name is exit
				bool isUser = gameData.isHasUser(mainMenu.userName);
				if (!isUser)
				{
					// New players are refused once nine exist. Existing players can still be
					// selected.
					if (gameData.userCount >= 9)
					{
						mainMenu.isShowDialog = true;
						mainMenu.isTwoButton = false;
						mainMenu.backPage = GameSetPage;
						mainMenu.leftButtonText = "确定";
						mainMenu.dialogTitle = "警告!";
						mainMenu.dialogText = "最多只能保存9个玩家!";
						mainMenu.userName = gameData.userName;
					}else{
						// saveUser also makes the new player current.
						gameData.saveUser(mainMenu.userName);			
						bl = true;
					}//end if count < 9
				}//end if isUser
				else
				{
					bl = true;
				}//end else !isUser
			}//end else
		}//end if save button
		return bl;
	}//end function

	bool isAllChar(string text)
	{
		// Starts false, so an empty string fails. It returns true only when every character is an
		// ASCII letter or digit.
		bool isValid = false;
		int numLength = text.Length;
		for (int i = 0; i < numLength; i++ )
		{
			if (text[i] >= '0' && text[i] <= '9')
			{
				isValid = true;		
			}else if (text[i] >= 'A' && text[i] <= 'Z'){
				isValid = true;		
			}else if (text[i] >= 'a' && text[i] <= 'z'){
				isValid = true;		
			}else{
				isValid = false;
				break;
			}
		}
		return isValid;
	}//end isAllChar

	bool isAllDigit(string text)
	{
		// An empty string returns false, which the save handler reports as an empty time value.
		bool isValid = false;
		int numLength = text.Length;
		for (int i = 0; i < numLength; i++ )
		{
			if (text[i] >= '0' && text[i] <= '9'){
				isValid = true;		
			}else{
				isValid = false;
				break;
			}
		}
		return isValid;
	}//end isAllDigit

	/// <summary>
	/// Lays out text.Length options in rows of xCount. Each option is a square button of side
	/// rect.height followed by its label in the remaining width. A click sets newValue, and the
	/// hook texture is drawn over the selected button. radioValue must be between 0 and text.Length
	/// - 1. With 7 options and xCount 5, a second row of 2 starts at rect.y + rect.height.
	/// </summary>
	int myRadio(Rect rect, int xCount, float space, string[] text, int radioValue, Texture hook)
	{		
		int newValue = radioValue;
		int numCount = text.Length;
		Rect[] radio = new Rect[numCount];
		// A default zero rect; every field is set before each use.
		Rect labelRect = radio[0];		
		//button
		myLabel.alignment = TextAnchor.MiddleLeft;
		myLabel.normal.textColor = Color.white;
		for (int j = 0; j < numCount;)
		{
			for (int i = 0; i < xCount; i++)
			{
				radio[j].x = rect.x + i * (rect.width + space);
				radio[j].y = rect.y;
				radio[j].width = rect.height;
				radio[j].height = rect.height;
				if (GUI.Button(radio[j], string.Empty, RadioButton))
				{
					newValue = j;
				}//end of button
				labelRect.x = rect.x + i * (rect.width + space) + rect.height;
				labelRect.y = rect.y;
				labelRect.width = rect.width - rect.height;
				labelRect.height = rect.height;
				GUI.Label(labelRect, text[j], myLabel);

				// j advances inside the inner loop, and the break ends the last row as soon as
				// every option is placed.
				j++;
				if ( j == numCount)
				{
					break;
				}//end if j == numCount
			}//end for i
			rect.y += rect.height;
		}//end for j
		//draw textur
		GUI.DrawTexture(radio[newValue], hook);
		return newValue;
	}//end radio
}
