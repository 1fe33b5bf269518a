/*
 * Runs the title scene's menus with Unity's immediate-mode GUI. The showPage field chooses what
 * OnGUI draws: the main menu, the mode picker, or the help, settings and ranking pages drawn by
 * components on the same GameObject. Those components return true to send the player back to the
 * main menu. A modal dialog, driven by isShowDialog and its text fields, replaces whatever page is
 * showing. OnGUI only records dialog clicks, and the next Update acts on them, either by quitting
 * or by returning to backPage. Escape is handled in Update as well. The shared player data is
 * looked up by name each time it is needed.
 */
using UnityEngine;

public class mainMenu : MonoBehaviour
{
	public GUIStyle myLabel;
	public GUIStyle BgButton;
	public GUIStyle BackButton;
	public Texture2D startTitle;
	public Texture2D gameModeTitle;
	public Texture2D background;
	public Texture2D background3;
	public Texture2D titleBg;
	public Texture2D startTex;
	public Texture2D helpTex;
	public Texture2D gameSetTex;
	public Texture2D infiniteModeTex;
	public Texture2D quitTex;
	public Texture2D timeModeTex;
	public Texture2D lifeModeTex;
	public Texture2D rankingTex;
	public Font smallFont;
	public Font bigFont;
	/// <summary>
	/// These values are used by showPage and backPage. OnGUI resets any other value to
	/// MainMenuPage.
	/// </summary>
	public const int MainMenuPage = 1, GameSetPage = 2, HelpPage = 3, GameModePage = 4, RankingPage = 5;
	public int showPage;
	/// <summary>
	/// Page that Escape and the dialog buttons return to. OnGUI resets it to the main menu whenever
	/// a sub-page closes, and while the mode or settings page shows.
	/// </summary>
	public int backPage;
	private float offset;
	/// <summary>
	/// Start computes these sizes once from the screen height, so they do not follow a later change
	/// in resolution.
	/// </summary>
	private float buttonHeight;
	private float buttonWidth2;
	private float buttonWidth4;
	private float buttonOffsetY;
	/// <summary>
	/// Start uses this as the ratio of button height to button-background height. The draw methods
	/// then overwrite it as a per-texture scale, so it is not valid between calls.
	/// </summary>
	private float scaleH;
	private float fontH;
	/// <summary>
	/// Raising isShowDialog makes OnGUI draw only the dialog. showDialog sets isLeftButton or
	/// isRightButton on a click, and Update acts on the flag on its next run. isAskQuit makes the
	/// left button quit, and isTwoButton chooses between one and two buttons.
	/// </summary>
	public bool isShowDialog;
	public bool isAskQuit;
	public bool isLeftButton;
	public bool isRightButton;
	public bool isTwoButton;
	public string userName = string.Empty;
	public string leftButtonText = "Yes";
	public string rightButtonText = "No";
	public string dialogTitle = "Warn!";
	public string dialogText = string.Empty;
	/// <summary>
	/// Once set, OnGUI draws nothing at all, including the background and the shared data's GUI.
	/// </summary>
	private bool isQuit = false;

	void Start()
	{
		isShowDialog = false;
		// Button widths are 160 and 100 texture pixels scaled like the height. On a 720-pixel
		// screen the buttons are 86.4 high; with a 64-pixel background, scaleH is 1.35, giving
		// widths of 216 and 135. BgButton must have a normal background texture for this to work.
		buttonHeight = Screen.height * 0.12f;
		scaleH = buttonHeight / BgButton.normal.background.height;
		buttonWidth4 = 160 * scaleH;
		buttonWidth2 = 100 * scaleH;
		buttonOffsetY = Screen.height * 0.17f;
		fontH = buttonHeight * 0.5f;
		showPage = MainMenuPage;
		backPage = showPage;

		// An object named "GameData(Clone)" with a gameData component must already exist.
		// Otherwise GameObject.Find returns null and Start throws an exception.
		userName = GameObject.Find("GameData(Clone)").GetComponent<gameData>().userName;
		if (Screen.width < 1200)
		{
			BgButton.font = smallFont;
			myLabel.font = smallFont;
		}
		else
		{
			BgButton.font = bigFont;
			myLabel.font = bigFont;
		}
	}

	void Update()
	{
		// On the main menu, Escape opens the quit dialog, or closes it if it is already open. On
		// any other page, Escape goes to backPage and closes any open dialog.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (showPage == MainMenuPage)
			{
				if (!isShowDialog)
				{
					isTwoButton = true;
					leftButtonText = "退出";
					rightButtonText = "取消";
					dialogTitle = "确定要退出游戏吗?";
					dialogText = string.Empty;
					isAskQuit = true;
					isShowDialog = true;
				}
				else
				{
					isAskQuit = false;
					isShowDialog = false;
					isLeftButton = false;
					isRightButton = false;
					showPage = backPage;
				}
			}
			else
			{		
				if (showPage == GameSetPage)
				{
					// Leaving the settings page with Escape reads userName again from gameData, so
					// this component shows the value gameData now holds.
					userName = GameObject.Find("GameData(Clone)").GetComponent<gameData>().userName;
				}
                showPage = backPage;
				if (isShowDialog)
				{
					isAskQuit = false;
					isShowDialog = false;
					isLeftButton = false;
					isRightButton = false;
				}
			}

		}
		// This runs after the Escape handling, so a dialog closed by Escape in the same frame is
		// not acted on. A click recorded by OnGUI is handled in the following Update.
		if (isShowDialog)
		{
			if (isLeftButton)
			{
				if (isAskQuit)
				{
					// Quitting stops the shared audio, turns off the main camera and sets isQuit
					// to blank the GUI. Application.Quit does nothing in the editor, so there the
					// blank screen remains.
					GameObject.Find("GameData(Clone)").GetComponent<gameData>().audio.Stop();
					isQuit = true;
					Camera.main.enabled = false;
					isShowDialog = false;
					isLeftButton = false;
					isRightButton = false;
					isAskQuit = false;
					Application.Quit();
				}
				else
				{
					isShowDialog = false;
					isLeftButton = false;
					isRightButton = false;
					showPage = backPage;
				}
			}
			else if (isRightButton)
			{
				// Cancel also clears isAskQuit, so the next dialog that is opened does not quit
				// unless it sets that flag again.
				isAskQuit = false;
				isShowDialog = false;
				isLeftButton = false;
				isRightButton = false;
				showPage = backPage;
			}
		}
	}

	void OnGUI()
	{		
		Rect rect = new Rect(0, 0, 0, 0);
		if (!isQuit)
		{
			rect.width = Screen.width;
			rect.height = Screen.height;
			rect.x = 0;
			rect.y = 0;
			GUI.DrawTexture(rect, background);
			
			// While the dialog is up, no page is drawn, so page buttons cannot be clicked
			// underneath it.
			if (isShowDialog)
			{
				showDialog();
			}
			else
			{
				if (showPage == MainMenuPage)
				{
					showMainMenu();
				}
				else if (showPage == GameModePage)
				{
					showGameMode();
                    // The mode picker has no backPage of its own, so Escape and dialogs from this
                    // page always lead to the main menu.
                    backPage = MainMenuPage;
				}
				else if (showPage == HelpPage)
				{
					if (this.gameObject.GetComponent<help>().showHelp())
					{
						showPage = MainMenuPage;
						this.backPage = MainMenuPage;
					}
				}
				else if (showPage == GameSetPage)
				{
					// Reset on each repaint before any warning sets it, so a dismissed warning
					// comes back here and a later Escape leaves for the main menu.
					backPage = MainMenuPage;
					if (this.gameObject.GetComponent<gameSet>().showGameSet())
					{
						showPage = MainMenuPage;
						this.backPage = MainMenuPage;
					}
				}
				else if (showPage == RankingPage)
				{
					if (this.gameObject.GetComponent<ranking>().showRanking())
					{
						showPage = MainMenuPage;
						this.backPage = MainMenuPage;
					}
				}
				else
				{
					showPage = MainMenuPage;
					this.backPage = MainMenuPage;
				}
			}
			// The shared data's GUI is drawn after the page or dialog on every pass, so it appears
			// on top of them.
			GameObject.Find("GameData(Clone)").GetComponent<gameData>().showGUI();
		}
	}

	/// <summary>
	/// The dialog covers 90% of the screen with a 5% margin on each side. All rects inside it are
	/// measured from its corner.
	/// </summary>
	void showDialog()
	{		
		Rect rect = new Rect(0, 0, 0, 0);
		rect.x = Screen.width * 0.05f;
		rect.y = Screen.height * 0.05f;
		rect.width = Screen.width * 0.9f;
		rect.height = Screen.height * 0.9f;
		GUI.BeginGroup(rect);

		Rect rect1 = rect;
		rect1.x = 0;
		rect1.y = 0;
		rect1.width = rect.width;
		rect1.height = rect.height;
		GUI.DrawTexture(rect1, background3);

		// With body text, the title goes at 20% and the body at 33% of the dialog height, and the
		// buttons go at 62%. With only a title, the title is lowered to 35% and the buttons move
		// up to 55%. The alignment and wrap set here stay on myLabel afterwards.
		if (dialogText != string.Empty)
		{        
			myLabel.alignment = TextAnchor.UpperCenter;
			rect1.x = rect.width * 0.05f;
			rect1.y = rect.height * 0.2f;
			rect1.width = rect.width * 0.9f;
			rect1.height = rect.height * 0.13f;
			GUI.Label(rect1, dialogTitle, myLabel);
			
			myLabel.alignment = TextAnchor.UpperLeft;
			myLabel.wordWrap = true;
			rect1.x = rect.width * 0.18f;
			rect1.y = rect.height * 0.33f;
			rect1.width = rect.width * 0.64f;
			rect1.height = rect.height * 0.28f;
			GUI.Label(rect1, dialogText, myLabel);
			
			if (isTwoButton)
			{
				rect1.width = rect.width * 0.2f;
				rect1.height = rect.height * 0.13f;
				// Each button is 20% of the dialog width. The left one ends at 45% and the right
				// one starts at 55%, so the pair is centred with a gap between them. On a
				// 1280-wide screen the dialog is 1152 wide, giving x = 288 and x = 633.6.
				rect1.x = rect.width * 0.45f - rect1.width;
				rect1.y = rect.height * 0.62f;
				
				if (GUI.Button(rect1, leftButtonText, BgButton))
				{
					isLeftButton = true;
				}
				
				rect1.x = rect.width * 0.55f;
				if (GUI.Button(rect1, rightButtonText, BgButton))
				{
					isRightButton = true;
				}
			}
			else
			{
				rect1.width = rect.width * 0.2f;
				rect1.height = rect.height * 0.13f;
				// The single button is centred at (w − 0.2w) / 2 = 0.4w, which is x = 460.8 on a
				// 1152-wide dialog.
				rect1.x = (rect.width - rect1.width) / 2f;
				rect1.y = rect.height * 0.62f;
				if (GUI.Button(rect1, leftButtonText, BgButton))
				{
					isLeftButton = true;
				}
			}
		}
		else
		{
			myLabel.alignment = TextAnchor.UpperCenter;

			rect1.x = rect.width * 0.05f;
			rect1.y = rect.height * 0.35f;
			rect1.width = rect.width * 0.9f;
			rect1.height = rect.height * 0.13f;
			GUI.Label(rect1, dialogTitle, myLabel);
			
			if (isTwoButton)
			{
				rect1.width = rect.width * 0.2f;
				rect1.height = rect.height * 0.13f;
				rect1.x = rect.width * 0.45f - rect1.width;
				rect1.y = rect.height * 0.55f;
				if (GUI.Button(rect1, leftButtonText, BgButton))
				{
					isLeftButton = true;
				}
				
				rect1.x = rect.width * 0.55f;
				if (GUI.Button(rect1, rightButtonText, BgButton))
				{
					isRightButton = true;
				}
			}
			else
			{
				rect1.width = rect.width * 0.2f;
				rect1.height = rect.height * 0.13f;
				rect1.x = (rect.width - rect1.width) / 2f;
				rect1.y = rect.height * 0.55f;
				if (GUI.Button(rect1, leftButtonText, BgButton))
				{
					isLeftButton = true;
				}
			}
		}
		GUI.EndGroup();
	}

	/// <summary>
	/// The title is scaled to 43% of the screen height. Start and Help sit side by side at 45% of
	/// the height. Settings and Ranking are centred one and two buttonOffsetY steps lower, and Quit
	/// sits in the bottom-right corner with a 2% margin.
	/// </summary>
	void showMainMenu()
	{
		float centerX = Screen.width / 2;
		Rect rect = new Rect(0, 0, 0, 0);
		rect.y = 0;
		rect.height = Screen.height * 0.43f;
		rect.width = (rect.height / startTitle.height) * startTitle.width;
		rect.x = centerX - rect.width / 2;
		GUI.DrawTexture(rect, startTitle);
		
		rect.width = buttonWidth2;
		rect.height = buttonHeight;
		rect.x = Screen.width * 0.45f - rect.width;
		rect.y = Screen.height * 0.45f;
		// Each button has no text of its own. A label texture fontH tall is drawn over it
		// afterwards, centred and scaled to keep its aspect ratio.
		if (GUI.Button(rect, string.Empty, BgButton))
		{
			showPage = GameModePage;
		}
		scaleH = fontH / startTex.height;
		float texWidth = startTex.width * scaleH;
		// With fontH = 43.2 and a 128×64 texture, scaleH is 0.675 and the texture is 86.4 wide. In
		// a 135-wide button at x = 441 it starts at 441 + 67.5 − 43.2 = 465.3.
		GUI.DrawTexture(new Rect(rect.x + rect.width * 0.5f - texWidth / 2f, rect.y + rect.height * 0.5f - fontH / 2f, texWidth, fontH), startTex);


		rect.width = buttonWidth2;
		rect.height = buttonHeight;
		rect.x = Screen.width * 0.55f;
		if (GUI.Button(rect, string.Empty, BgButton))
		{
			showPage = HelpPage;
			// Opening help or settings sets that component's page back to 1, so these screens
			// always open on their first page.
			this.gameObject.GetComponent<help>().page = 1;
		}
		scaleH = fontH / helpTex.height;
		texWidth = helpTex.width * scaleH;
		GUI.DrawTexture(new Rect(rect.x + rect.width * 0.5f - texWidth / 2f, rect.y + rect.height * 0.5f - fontH / 2f, texWidth, fontH), helpTex);
		

		rect.width = buttonWidth4;
		rect.height = buttonHeight;
		rect.x = centerX - rect.width / 2;
		rect.y += buttonOffsetY;
		if (GUI.Button(rect, string.Empty, BgButton))
		{
			showPage = GameSetPage;
			this.gameObject.GetComponent<gameSet>().page = 1;
		}
		scaleH = fontH / gameSetTex.height;
		texWidth = gameSetTex.width * scaleH;
		GUI.DrawTexture(new Rect(rect.x + rect.width * 0.5f - texWidth / 2f, rect.y + rect.height * 0.5f - fontH / 2f, texWidth, fontH), gameSetTex);

		
		rect.width = buttonWidth2;
		rect.height = buttonHeight;
		rect.x = centerX - rect.width / 2;
		rect.y += buttonOffsetY;
		if (GUI.Button(rect, string.Empty, BgButton))
		{
			showPage = RankingPage;
			// The ranking component's showMode, startRow and isFind are set before its first draw.
			this.gameObject.GetComponent<ranking>().showMode = 0;
			this.gameObject.GetComponent<ranking>().startRow = 0;
			this.gameObject.GetComponent<ranking>().isFind = true;
		}
		scaleH = fontH / rankingTex.height;
		texWidth = rankingTex.width * scaleH;
		GUI.DrawTexture(new Rect(rect.x + rect.width * 0.5f - texWidth / 2f, rect.y + rect.height * 0.5f - fontH / 2f, texWidth , fontH), rankingTex);
		
		
		rect.width = buttonWidth2;
		rect.height = buttonHeight;
		rect.x = Screen.width * 0.98f - rect.width;
		rect.y = Screen.height * 0.98f - rect.height;
		// This opens the same quit dialog as pressing Escape on the main menu.
		if (GUI.Button(rect, string.Empty, BgButton))
		{
			isTwoButton = true;
			leftButtonText = "退出";
			rightButtonText = "取消";
			dialogTitle = "确定要退出游戏吗?";
			dialogText = string.Empty;
			isAskQuit = true;
			isShowDialog = true;
		}
		scaleH = fontH / quitTex.height;
		texWidth = quitTex.width * scaleH;
		GUI.DrawTexture(new Rect(rect.x + rect.width * 0.5f - texWidth / 2f, rect.y + rect.height * 0.5f - fontH / 2f, texWidth, fontH), quitTex);
	}

	/// <summary>
	/// The title is drawn the same way as on the help page. The three mode buttons are placed at
	/// 25%, 42% and 59% of the screen height, stepping by buttonOffsetY. Each button writes its
	/// mode number (0, 1 or 2) to the shared data and then loads the scene "Level1".
	/// </summary>
	void showGameMode()
	{
		float centerX = Screen.width / 2;
		Rect rect = new Rect(0, 0, 0, 0);
		rect.width = Screen.width * 0.6f;
		rect.height = Screen.height * 0.14f;
		rect.x = centerX - rect.width / 2;
		rect.y = Screen.height * 0.03f;
		GUI.DrawTexture(rect, titleBg);

		rect.height = Screen.height * 0.1f;
		rect.width = (rect.height / gameModeTitle.height) * gameModeTitle.width;
		rect.x = centerX - rect.width / 2;
		rect.y = Screen.height * 0.05f;
		GUI.DrawTexture(rect, gameModeTitle);
		
		rect.width = buttonWidth4;
		rect.height = buttonHeight;
		rect.x = centerX - rect.width / 2;
		rect.y = Screen.height * 0.25f;
		if (GUI.Button(rect, string.Empty, BgButton))
		{
            GameObject.Find("GameData(Clone)").GetComponent<gameData>().gameMode = 0;
			Application.LoadLevel("Level1");
		}
		scaleH = fontH / timeModeTex.height;
		float texWidth = timeModeTex.width * scaleH;
		GUI.DrawTexture(new Rect(rect.x + rect.width * 0.5f - texWidth / 2f, rect.y + rect.height * 0.5f - fontH / 2f, texWidth, fontH), timeModeTex);
		

		rect.width = buttonWidth4;
		rect.height = buttonHeight;
		rect.x = centerX - rect.width / 2;
		rect.y += buttonOffsetY;
		if (GUI.Button(rect, string.Empty, BgButton))
		{
			GameObject.Find("GameData(Clone)").GetComponent<gameData>().gameMode = 1;
			Application.LoadLevel("Level1");
		}
		scaleH = fontH / lifeModeTex.height;
		texWidth = lifeModeTex.width * scaleH;
		GUI.DrawTexture(new Rect(rect.x + rect.width * 0.5f - texWidth / 2f, rect.y + rect.height * 0.5f - fontH / 2f, texWidth, fontH), lifeModeTex);
		

		rect.width = buttonWidth4;
		rect.height = buttonHeight;
		rect.x = centerX - rect.width / 2;
		rect.y += buttonOffsetY;
		if (GUI.Button(rect, string.Empty, BgButton))
		{
			GameObject.Find("GameData(Clone)").GetComponent<gameData>().gameMode = 2;
			Application.LoadLevel("Level1");
		}
		scaleH = fontH / infiniteModeTex.height;
		texWidth = infiniteModeTex.width * scaleH;
		GUI.DrawTexture(new Rect(rect.x + rect.width * 0.5f - texWidth / 2f, rect.y + rect.height * 0.5f - fontH / 2f, texWidth, fontH), infiniteModeTex);
		
		rect.width = Screen.width * 0.1f;
		rect.height = rect.width;
		rect.x = Screen.width - rect.width;
		rect.y = Screen.height - rect.height;
		// The corner back button goes straight to the main menu. OnGUI also sets backPage to the
		// main menu while this page is showing.
		if (GUI.Button(rect, string.Empty, BackButton))
		{
			showPage = MainMenuPage;
		}
	}
}
