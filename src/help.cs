/*
 * Draws a six-page help screen with Unity's immediate-mode GUI and tells its caller when the
 * player asks to leave. The main menu calls showHelp on every OnGUI pass while its help page is
 * open. The public page field holds the current page between calls, and the main menu sets it back
 * to 1 when the help screen is opened. Each call draws a fixed title, a panel whose contents
 * depend on page, the previous/next controls and a corner back button. It returns true only in the
 * GUI event where the back button was clicked.
 */
using UnityEngine;

public class help : MonoBehaviour 
{
	/// <summary>
	/// Start sets the font on these styles, and showHelp changes myLabel's alignment, text color
	/// and word wrap as it draws. Those settings stay on the style objects after each call and are
	/// seen by the next call.
	/// </summary>
	public GUIStyle BgButton;
	public GUIStyle myLabel;
	public GUIStyle BackButton;
	public Texture2D helpTitle;
	public Texture2D titleBg;
	public Texture2D horn;
	public Texture2D pause;
	public Texture2D mainMenu;
	public Texture2D regain;
	public Texture2D restart;
	public Texture2D back;
	public Font smallFont;
	public Font bigFont;
	readonly string timeModeText = "在游戏设置可以设置定时时间,在游戏中砍中水果加1分,砍中金苹果加15分,当水果没砍中掉下屏幕减1分,砍中不该砍的仓鼠减5分,鬼头西瓜可砍可不砍,砍中它会产生更多的水果.当手按下屏幕开始3秒内连砍4个水果加5分,连砍5个水果加8分,连砍6个水果加10分,当手离开屏幕或3秒时间到则停止连砍.";
	readonly string lifeModeText = "屏幕右上角5把小刀代表5个生命值,加分和连砍加分基本和计时模式相同,不同的是当水果没被砍中掉下屏幕或者砍中不该砍的仓鼠时,减分并生命值减1,还有在连砍加分中当连砍6个水果时加10分并恢复一个生命值,每隔10秒内分数增加量达到50分也恢复一个生命值,当5个生命值耗尽时游戏结束.";
	readonly string infiniteModeText = "无限模式基本和计时模式相同,但是它不显示时间,也不加入排名.要退出无限模式的时候按右下角的暂停键,再选择返回主菜单键.";
	readonly string gameLevelText = "进入游戏设置可以设定游戏难度级别,从级别1~级别5难度逐级增大,在级别2~级别5才会出现鬼头西瓜,级别2和级别3的鬼头西瓜要被砍中才会产生水果,级别4和级别5的鬼头西瓜没有砍中也可能会产生水果.";
	readonly string gameHornText = "开启或者关闭所有声音.";
	readonly string gamePauseText = "暂停游戏.";
	readonly string gameMainMenuText = "返回主菜单.";
	readonly string gameRegainText = "恢复暂停的游戏.";
	readonly string gameRestartText = "重新开始这次游戏.";
	readonly string gameBackText = "返回上一级的界面.";

	/// <summary>
	/// The Previous and Next buttons keep this between 1 and 6. The 6 appears both in the bound
	/// check and in the "&lt;n/6&gt;" label, so adding a page means changing both places and adding
	/// a new branch.
	/// </summary>
	public int page = 1;
	/// <summary>
	/// Screens narrower than 1200 pixels use smallFont on both styles, and wider ones use bigFont.
	/// The choice is made once, so a later change in resolution keeps the first font.
	/// </summary>
	void Start()
	{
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

	/// <summary>
	/// GUI calls only work inside OnGUI, so this must run from there. The result is true only for
	/// the event in which the back button was clicked; the caller has to close the help screen
	/// itself.
	/// </summary>
	public bool showHelp()
	{
		float centerX = Screen.width / 2;
		bool isBack = false;

		Rect rect = new Rect(0, 0, 0, 0);
		Rect rect1 = new Rect(0, 0, 0, 0);

		rect.width = Screen.width * 0.6f;
		rect.height = Screen.height * 0.14f;
		rect.x = centerX - rect.width / 2;
		rect.y = Screen.height * 0.03f;
		GUI.DrawTexture(rect, titleBg);

		rect.height = Screen.height * 0.1f;
		// The title keeps its aspect ratio. On a 720-pixel-high screen it is 72 pixels tall, and a
		// 200×50 texture is drawn 72/50×200 = 288 pixels wide, centred on the screen.
		rect.width = (rect.height / helpTitle.height) * helpTitle.width;
		rect.x = centerX - rect.width / 2;
		rect.y = Screen.height * 0.05f;
		GUI.DrawTexture(rect, helpTitle);

		// Below 800 pixels the panel takes 90% of the screen width instead of 80%, which leaves
		// more room for wrapped text on narrow screens.
		if (Screen.width < 800)
		{
			rect1.width = Screen.width * 0.9f;
		}
		else
		{
			rect1.width = Screen.width * 0.8f;
		}
		rect1.height = Screen.height * 0.58f;
		rect1.x = centerX - rect1.width / 2;
		rect1.y = Screen.height * 0.22f;
		// Inside the group, rects are measured from the panel's top-left corner and anything
		// outside the panel is clipped. EndGroup further down must pair with this call before the
		// navigation controls are drawn in screen coordinates.
		GUI.BeginGroup(rect1);
		GUI.Box(new Rect(0, 0, rect1.width, rect1.height), string.Empty);

		// The row height comes from the screen height and not from the panel. The margins are 2%
		// of the panel's own size: on a 1280×720 screen with a 1024×417.6 panel, fontHeight is
		// 86.4, rectX is 20.48 and rectY is about 8.35.
		float fontHeight = Screen.height * 0.12f;
		float rectY = rect1.height * 0.02f;
		float rectX = rect1.width * 0.02f;
		if (page == 1)
		{
			// Pages 1 to 4 share one pattern. A yellow heading sits on the bottom edge of a row
			// one fontHeight tall, and white wrapped body text starts directly below it.
			myLabel.alignment = TextAnchor.LowerLeft;
			myLabel.normal.textColor = Color.yellow;
			rect.x = rectX;
			rect.y = rectY;
			rect.width = rect1.width * 0.8f;
			rect.height = fontHeight;
			GUI.Label(rect, "计时模式:", myLabel);

			myLabel.alignment = TextAnchor.UpperLeft;
			myLabel.normal.textColor = Color.white;
			myLabel.wordWrap = true;
			rect.x = rectX;
			rect.y += fontHeight;
			rect.width = rect1.width - rectX * 2;
			rect.height = rect1.height - rectY * 2;
			GUI.Label(rect, timeModeText, myLabel);
		}
		else if (page == 2)
		{
			myLabel.alignment = TextAnchor.LowerLeft;
			myLabel.normal.textColor = Color.yellow;
			rect.x = rectX;
			rect.y = rectY;
			rect.width = rect1.width * 0.8f;
			rect.height = fontHeight;
			GUI.Label(rect, "生命模式:", myLabel);

			myLabel.alignment = TextAnchor.UpperLeft;
			myLabel.normal.textColor = Color.white;
			myLabel.wordWrap = true;
			rect.x = rectX;
			rect.y += fontHeight;
			rect.width = rect1.width - rectX * 2;
			rect.height = rect1.height - rectY * 2;
			GUI.Label(rect, lifeModeText, myLabel);
		}
		else if (page == 3)
		{
			myLabel.alignment = TextAnchor.LowerLeft;
			myLabel.normal.textColor = Color.yellow;
			rect.x = rectX;
			rect.y = rectY;
			rect.width = rect1.width * 0.8f;
			rect.height = fontHeight;
			GUI.Label(rect, "无限模式:", myLabel);

			myLabel.alignment = TextAnchor.UpperLeft;
			myLabel.normal.textColor = Color.white;
			myLabel.wordWrap = true;
			rect.x = rectX;
			rect.y += fontHeight;
			rect.width = rect1.width - rectX * 2;
			rect.height = rect1.height - rectY * 2;
			GUI.Label(rect, infiniteModeText, myLabel);
		}
		else if (page == 4)
		{
			myLabel.alignment = TextAnchor.LowerLeft;
			myLabel.normal.textColor = Color.yellow;
			rect.x = rectX;
			rect.y = rectY;
			rect.width = rect1.width * 0.8f;
			rect.height = fontHeight;
			GUI.Label(rect, "游戏难度:", myLabel);

			myLabel.alignment = TextAnchor.UpperLeft;
			myLabel.normal.textColor = Color.white;
			myLabel.wordWrap = true;
			rect.x = rectX;
			rect.y += fontHeight;
			rect.width = rect1.width - rectX * 2;
			rect.height = rect1.height - rectY * 2;
			GUI.Label(rect, gameLevelText, myLabel);
		}
		else if (page == 5)
		{
			myLabel.alignment = TextAnchor.LowerLeft;
			myLabel.normal.textColor = Color.yellow;
			rect.x = rectX;
			rect.y = rectY;
			rect.width = rect1.width * 0.8f;
			rect.height = fontHeight;
			GUI.Label(rect, "按键操作:", myLabel);

			// Each row has an icon square fontHeight wide and a label that starts after the icon
			// plus one more margin. Rows are spaced fontHeight + rectY apart. With the 1280×720
			// numbers, the rows begin at y ≈ 94.75, 189.5 and 284.25, and the last row ends at
			// about 370.6, inside the 417.6-pixel panel.
			rect.x = rectX;
			rect.y += fontHeight;
			rect.width = fontHeight;
			rect.height = fontHeight;
			GUI.DrawTexture(rect, horn);
			myLabel.normal.textColor = Color.white;
			myLabel.alignment = TextAnchor.LowerLeft;
			rect.x = rectX + fontHeight + rectX;
			rect.height = fontHeight;
			rect.width = rect1.width - rectX - fontHeight;
			GUI.Label(rect, gameHornText, myLabel);

			rect.x = rectX;
			rect.y = rect.y + fontHeight + rectY;
			rect.width = fontHeight;
			rect.height = fontHeight;
			GUI.DrawTexture(rect, pause);
			rect.x = rectX + fontHeight + rectX;
			rect.width = rect1.width - rectX - fontHeight;
			rect.height = fontHeight;
			GUI.Label(rect, gamePauseText, myLabel);

			rect.x = rectX;
			rect.y = rect.y + fontHeight + rectY;
			rect.width = fontHeight;
			rect.height = fontHeight;
			GUI.DrawTexture(rect, back);
			rect.x = rectX + fontHeight + rectX;
			rect.width = rect1.width - rectX - fontHeight;
			rect.height = fontHeight;
			GUI.Label(rect, gameBackText, myLabel);
		}
		else if (page == 6)
		{
			// This page has no heading and sets no text color. Its labels use whatever color
			// myLabel last received, which page 5 sets to white.
			myLabel.alignment = TextAnchor.LowerLeft;
			rect.x = rectX;
			rect.y = rectY;
			rect.width = fontHeight;
			rect.height = fontHeight;
			GUI.DrawTexture(rect, regain);
			rect.x = rectX + fontHeight + rectX;
			rect.width = rect1.width - rectX - fontHeight;
			rect.height = fontHeight;
			GUI.Label(rect, gameRegainText, myLabel);

			rect.x = rectX;
			rect.y = rect.y + fontHeight + rectY;
			rect.width = fontHeight;
			rect.height = fontHeight;
			GUI.DrawTexture(rect, restart);
			rect.x = rectX + fontHeight + rectX;
			rect.width = rect1.width - rectX - fontHeight;
			rect.height = fontHeight;
			GUI.Label(rect, gameRestartText, myLabel);

			rect.x = rectX;
			rect.y = rect.y + fontHeight + rectY;
			rect.width = fontHeight;
			rect.height = fontHeight;
			GUI.DrawTexture(rect, mainMenu);
			rect.x = rectX + fontHeight + rectX;
			rect.width = rect1.width - rectX - fontHeight;
			rect.height = fontHeight;
			GUI.Label(rect, gameMainMenuText, myLabel);			
		}
		GUI.EndGroup();

		// The three controls sit in a row at 83% of the screen height. Previous spans centerX−26%
		// to centerX−10% of the width, the page label spans ±9%, and Next spans +10% to +26%,
		// leaving gaps of one percent.
		rect.width = Screen.width * 0.16f;
		rect.height = fontHeight;
		rect.x = centerX - Screen.width * 0.26f;
		rect.y = Screen.height * 0.83f;
		
		if (GUI.Button(rect, "上一页", BgButton))
		{
			// Clicks at either end are ignored rather than wrapping around, so page stays between
			// 1 and 6.
			if (page > 1)
			{
				page -= 1;
			}
		}
		
		myLabel.alignment = TextAnchor.MiddleCenter;
		rect.width = Screen.width * 0.18f;
		rect.x = centerX - rect.width / 2;
		GUI.Label(rect, "<" + page + "/6>", myLabel);
		
		rect.width = Screen.width * 0.16f;
		rect.x = centerX + Screen.width * 0.1f;
		if (GUI.Button(rect, "下一页", BgButton))
		{
			if (page < 6)
			{
				page += 1;
			}
		}

		// The back button is a square whose side is 10% of the screen width, placed flush in the
		// bottom-right corner.
		rect.width = Screen.width * 0.1f;
		rect.height = rect.width;
		rect.x = Screen.width - rect.width;
		rect.y = Screen.height - rect.height;
		if(GUI.Button(rect, string.Empty, BackButton))
		{
			isBack = true;
		}
		return isBack;
	}
}
