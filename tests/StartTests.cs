/*
 * Checks the start scene. A first run creates a single default profile, and a later run reads the
 * file left in the same folder. Travelling to Level1 and back keeps a single GameData and
 * TextureToFile object. The tests also cover the menu buttons and Escape, the quit dialog, muting,
 * help paging and the small font on a narrow screen. Each test owns its Play and disposes it
 * through using.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void FirstRunMakesOneProfileAndKeepsOneGameDataAcrossScenes()
	{
		using Play play = new Play();
		var user = Assert.Single(play.Users());
		Assert.Equal("Player1", (string)user.Attribute("name"));
		// The default profile holds two gameMode entries, in the order Time then Life.
		Assert.Equal(new[] { "Time", "Life" }, user.Elements("gameMode").Select(m => (string)m.Attribute("name")));
		play.Press("startTex");
		play.Press("timeModeTex");
		Assert.Equal("Level1", Engine.loadedLevel);
		play.Press("PauseButton");
		play.Press("MenuButton");
		Assert.Equal("Start", Engine.loadedLevel);
		// After the round trip to Level1, exactly one clone of each carried-over object exists, so
		// returning to Start did not create a second copy.
		Assert.Single(Engine.Live, go => go.name == "GameData(Clone)");
		Assert.Single(Engine.Live, go => go.name == "TextureToFile(Clone)");
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void LaterRunLoadsTheFirstProfileOfTheFile()
	{
		using Play first = new Play();
		// Renaming the profile inside the file from the first run shows that the second Play,
		// reusing the same folder, loads it.
		string file = Path.Combine(first.folder, "userData.xml");
		File.WriteAllText(file, File.ReadAllText(file).Replace("Player1", "Zed"));
		using Play later = new Play(folder: first.folder);
		Assert.Equal("Zed", later.Data.userName);
		Assert.Single(later.Users());
		// A file with an empty user list gets a fresh Player1 profile when it is loaded.
		File.WriteAllText(file, "<userData><allUsers /></userData>");
		using Play empty = new Play(folder: first.folder);
		Assert.Equal("Player1", (string)Assert.Single(empty.Users()).Attribute("name"));
	}

	[Fact]
	public void MenuButtonsOpenTheirPagesAndBackOrEscapeReturns()
	{
		using Play play = new Play();
		mainMenu menu = play.Script<mainMenu>();
		play.Press("startTex");
		Assert.Equal(mainMenu.GameModePage, menu.showPage);
		play.Press("BackButton");
		Assert.Equal(mainMenu.MainMenuPage, menu.showPage);
		// The help page is moved to 4 beforehand to show that opening help resets it to page 1.
		play.Script<help>().page = 4;
		play.Press("helpTex");
		Assert.Equal(mainMenu.HelpPage, menu.showPage);
		Assert.Equal(1, play.Script<help>().page);
		play.Do("key Escape", "frames 2");
		Assert.Equal(mainMenu.MainMenuPage, menu.showPage);
		play.Press("gameSetTex");
		Assert.Equal(mainMenu.GameSetPage, menu.showPage);
		Assert.True(play.Shows("<1/2>"));
		play.Do("key Escape", "frames 2");
		play.Press("rankingTex");
		Assert.Equal(mainMenu.RankingPage, menu.showPage);
		play.Press("BackButton");
		Assert.Equal(mainMenu.MainMenuPage, menu.showPage);
	}

	[Fact]
	public void QuitDialogClosesOnRightButtonOrEscapeAndQuitsOnLeft()
	{
		using Play play = new Play();
		mainMenu menu = play.Script<mainMenu>();
		play.Press("quitTex");
		Assert.True(menu.isShowDialog);
		play.Press("取消");
		Assert.False(menu.isShowDialog);
		// Escape on the main menu opens the quit dialog, and a second Escape closes it again.
		play.Do("key Escape", "frames 2");
		Assert.True(play.Shows("退出"));
		play.Do("key Escape", "frames 2");
		Assert.False(menu.isShowDialog);
		play.Press("quitTex");
		play.Press("退出");
		// Quitting also stops the music and leaves no main camera.
		Assert.True(Engine.isQuitting);
		Assert.False(play.Data.bgSound.isPlaying);
		Assert.False(Camera.main != null);
	}

	[Fact]
	public void SoundButtonStopsAndRestartsTheMusic()
	{
		using Play play = new Play();
		// Sound2Button mutes and stops the music, and Sound1Button unmutes and restarts it.
		play.Press("Sound2Button");
		Assert.True(play.Data.isMute);
		Assert.False(play.Data.bgSound.isPlaying);
		play.Press("Sound1Button");
		Assert.False(play.Data.isMute);
		Assert.True(play.Data.bgSound.isPlaying);
	}

	[Fact]
	public void HelpHasSixPagesAndPagingStopsAtBothEnds()
	{
		using Play play = new Play();
		play.Press("helpTex");
		// Seven presses is more than the six pages, so the indicator must stop at the last page
		// and at the first.
		for (int i = 0; i < 7; i++)
		{
			play.Press("下一页");
		}
		Assert.True(play.Shows("<6/6>"));
		for (int i = 0; i < 7; i++)
		{
			play.Press("上一页");
		}
		Assert.True(play.Shows("<1/6>"));
	}

	[Fact]
	public void NarrowScreensUseTheSmallFont()
	{
		using Play play = new Play(1000, 600);
		GameObject menu = GameObject.Find("Menu");
		Assert.Equal("smallFont", menu.GetComponent<mainMenu>().BgButton.font.name);
		Assert.Equal("smallFont", menu.GetComponent<help>().myLabel.font.name);
		Assert.Equal("smallFont", menu.GetComponent<gameSet>().myTextArea.font.name);
		Assert.Equal("smallFont", menu.GetComponent<ranking>().BgButton.font.name);
	}
}
