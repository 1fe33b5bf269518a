/*
 * Drives the settings page through the Play harness: it presses labelled buttons, types into
 * fields found by their current text, and drags sliders. It then checks the saved profile list and
 * the shared game data. Profile ids and the selected user are tracked through a save, cycle and
 * delete sequence. Each failed or refused save is expected to show a warning and leave the profile
 * count unchanged.
 */
using UnityEngine;
using Xunit;

public class SettingsTests
{
	/// <summary>Opens settings and saves each name as a profile, back on the menu after each.</summary>
	static void Save(Play play, params string[] names)
	{
		// Each name costs one trip to the settings page and back, so the menu is on the main page
		// again after the loop.
		foreach (string name in names)
		{
			play.Press("gameSetTex");
			play.Type(play.Script<mainMenu>().userName, name);
			play.Press("保存");
		}
	}

	static void Slide(Play play, int index, float fraction)
	{
		// Picks the index-th HorizontalSlider drawn in the last frame and clicks one pixel below
		// its top, a fraction of the way across. For example, a slider at x 100 and width 200 with
		// fraction 0.25 is clicked at x 150. Invariant formatting keeps a dot as the decimal
		// separator in the command.
		Rect r = Engine.Drawn.Where(c => c.call == "HorizontalSlider").ElementAt(index).rect;
		play.Do(FormattableString.Invariant($"slide {r.x + r.width * fraction} {r.y + 1}"), "frames 2");
	}

	[Fact]
	public void PageOneNamesNextDeleteAndVolumes()
	{
		using Play play = new Play();
		mainMenu menu = play.Script<mainMenu>();
		Save(play, "Alice", "Bob");
		// The first-run profile comes first, and the saved names follow in save order.
		Assert.Equal(new[] { "Player1", "Alice", "Bob" }, play.Users().Select(u => (string)u.Attribute("name")));
		play.Press("gameSetTex");
		// Bob, the last one saved, is current, so the first press of the next button wraps round
		// to Player1.
		play.Press("下一个");
		Assert.Equal("Player1", menu.userName);
		play.Press("下一个");
		Assert.Equal("Alice", menu.userName);
		play.Press("删除");
		// Deleting Alice renumbers the remaining profiles to 0 and 1 and selects Bob, the profile
		// after her, whose id is now 1.
		Assert.Equal(new[] { "0", "1" }, play.Users().Select(u => (string)u.Attribute("id")));
		Assert.Equal("Bob", menu.userName);
		Assert.Equal(1, play.Data.userId);
		play.Type("Bob", "ABCDEFGHIJKLMNOPQ");
		// Seventeen letters are typed and only the first fifteen are kept.
		Assert.Equal("ABCDEFGHIJKLMNO", menu.userName);
		Slide(play, 0, 0.25f);
		Assert.Equal(0.25f, play.Data.bgSound.volume, 2);
		Slide(play, 1, 0.5f);
		Assert.Equal(0.5f, play.Data.gameVolume, 2);
	}

	[Fact]
	public void DeletingTheLastProfileIsRefusedWithAWarning()
	{
		using Play play = new Play();
		play.Press("gameSetTex");
		play.Press("删除");
		// With only Player1 left, the delete button shows a warning instead. Confirming it returns
		// to the settings page with the profile still there.
		Assert.True(play.Shows("剩下最后一个玩家不能删除!"));
		play.Press("确定");
		Assert.Equal(mainMenu.GameSetPage, play.Script<mainMenu>().showPage);
		Assert.Single(play.Users());
	}

	[Fact]
	public void PageTwoSetsDifficultyAndTimeAndPagingStops()
	{
		using Play play = new Play();
		play.Press("gameSetTex");
		play.Press("下一页");
		// A second press of the next-page button keeps the page indicator at 2/2.
		play.Press("下一页");
		Assert.True(play.Shows("<2/2>"));
		// The third radio button maps to level 3.
		play.Tap(Engine.Drawn.Where(c => c.style?.name == "RadioButton").ElementAt(2));
		Assert.Equal(3, play.Data.level);
		play.Type("01", "5");
		play.Type("00", "75");
		play.Press("保存");
		// A one-digit minute value is stored zero-padded, and 75 seconds is stored as 59.
		Assert.Equal("05", play.Data.minutes);
		Assert.Equal("59", play.Data.seconds);
		Assert.Equal(mainMenu.MainMenuPage, play.Script<mainMenu>().showPage);
		play.Press("gameSetTex");
		play.Press("上一页");
		// Whatever page reopening starts on, pressing the previous-page button ends on page 1.
		Assert.True(play.Shows("<1/2>"));
	}

	[Theory]
	[InlineData("", "01", "昵称不能为空!")]
	[InlineData("Al-ce", "01", "昵称只能用字母和数字(a~z,A~Z,0~9)!")]
	[InlineData("Alice", "", "时间值不能为空!")]
	[InlineData("Alice", "1x", "时间值只能是数字(0~9)!")]
	public void InvalidSaveWarnsAndPutsTheNameBack(string name, string minutes, string warning)
	{
		using Play play = new Play();
		// Each row makes one field invalid, and the test then checks the warning and the recovery.
		// The name field goes back to Player1, confirming stays on the settings page, and Escape
		// returns to the main menu without adding a profile.
		play.Press("gameSetTex");
		play.Type("Player1", name);
		play.Press("下一页");
		play.Type("01", minutes);
		play.Press("保存");
		Assert.True(play.Shows(warning));
		Assert.Equal("Player1", play.Script<mainMenu>().userName);
		play.Press("确定");
		Assert.Equal(mainMenu.GameSetPage, play.Script<mainMenu>().showPage);
		play.Do("key Escape", "frames 2");
		Assert.Equal(mainMenu.MainMenuPage, play.Script<mainMenu>().showPage);
		Assert.Single(play.Users());
	}

	[Fact]
	public void SaveSelectsAnExistingNameAndRefusesATenthProfile()
	{
		using Play play = new Play();
		// Eight new names plus Player1 make nine profiles. Saving the existing name Player1
		// selects it (id 0) rather than adding a duplicate.
		Save(play, "A2", "A3", "A4", "A5", "A6", "A7", "A8", "A9", "Player1");
		Assert.Equal(9, play.Users().Length);
		Assert.Equal(0, play.Data.userId);
		play.Press("gameSetTex");
		play.Type("Player1", "A10");
		play.Press("保存");
		// A tenth distinct name is refused with a warning. The count stays at nine and the field
		// shows the current profile name again.
		Assert.True(play.Shows("最多只能保存9个玩家!"));
		Assert.Equal(9, play.Users().Length);
		Assert.Equal("Player1", play.Script<mainMenu>().userName);
	}
}
