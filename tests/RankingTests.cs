/*
 * Checks the ranking page and profile deletion against userData.xml files written before the game
 * starts. Profiles writes the file into a fresh temporary folder that is handed to Play. The tests
 * call gameData.DescendingOrder and then read the table through Rows, which takes the Label calls
 * drawn after the 最高分 header in groups of three.
 */
using UnityEngine;
using Xunit;

public class RankingTests
{
	/// <summary>A data folder whose userData.xml holds these profiles: name, Time best, Life best.</summary>
	static string Profiles(params (string name, int time, int life)[] users)
	{
		string folder = Directory.CreateTempSubdirectory("fruit").FullName;
		// The profile id is its index in the list. Each user gets a Time and a Life entry, both
		// given ranking 1 before sorting, and names are inserted into the XML as they stand.
		string xml = string.Concat(users.Select((u, id) => $"<user id=\"{id}\" name=\"{u.name}\">"
			+ $"<gameMode name=\"Time\" ranking=\"1\" highestScore=\"{u.time}\" /><gameMode name=\"Life\" ranking=\"1\" highestScore=\"{u.life}\" /></user>"));
		File.WriteAllText(Path.Combine(folder, "userData.xml"), "<userData><allUsers>" + xml + "</allUsers></userData>");
		return folder;
	}

	static string[] Rows()
	{
		List<string> labels = Engine.Drawn.Where(c => c.call == "Label").Select(c => c.text).ToList();
		int first = labels.IndexOf("最高分") + 1;
		// Each row joins rank, name and score. When fewer labels are drawn, a row comes out short
		// or as spaces, which is why the page-4 check trims them.
		return Enumerable.Range(0, 3).Select(i => string.Join(" ", labels.Skip(first + i * 3).Take(3))).ToArray();
	}

	[Fact]
	public void RankingListsBothModesInRankOrderAndPagesByRow()
	{
		using Play play = new Play(folder: Profiles(("Player1", 5, 0), ("A", 9, 0), ("B", 9, 7), ("C", 2, 1)));
		play.Data.DescendingOrder();
		play.Press("rankingTex");
		Assert.True(play.Shows("计时模式"));
		// Tied scores share a rank and the next score takes the next number: A and B both have 9
		// and rank 1, and Player1 with 5 ranks 2.
		Assert.Equal(new[] { "1 A 9", "1 B 9", "2 Player1 5" }, Rows());
		// Four users in two modes make eight rows, and the pager moves one row at a time: <1/8>.
		Assert.True(play.Shows("<1/8>"));
		play.Press("下一行");
		Assert.Equal(new[] { "1 B 9", "2 Player1 5", "3 C 2" }, Rows());
		for (int i = 0; i < 3; i++)
		{
			play.Press("下一行");
		}
		Assert.True(play.Shows("生命模式"));
		Assert.True(play.Shows("<5/8>"));
		Assert.Equal(new[] { "1 B 7", "2 C 1", "3 Player1 0" }, Rows());
		play.Press("上一行");
		Assert.True(play.Shows("<4/8>"));
		// Page 4 holds only the last Time row. The Life rows do not fill the rest of the table.
		Assert.Equal(new[] { "3 C 2", "", "" }, Rows().Select(r => r.Trim()));
		// Nine presses from page 4 stop at the last page rather than wrapping.
		for (int i = 0; i < 9; i++)
		{
			play.Press("下一行");
		}
		Assert.True(play.Shows("<8/8>"));
		play.Press("BackButton");
		Assert.Equal(mainMenu.MainMenuPage, play.Script<mainMenu>().showPage);
	}

	[Fact]
	public void DeletingAnotherProfileOrTheCurrentLastOneReranksAndTheEndScreenShowsTheNewRank()
	{
		using Play play = new Play(folder: Profiles(("P", 3, 3), ("A", 9, 3), ("B", 3, 1), ("C", 8, 0)));
		play.Data.DescendingOrder();
		mainMenu menu = play.Script<mainMenu>();
		play.Press("gameSetTex");
		// Typing A into the name field, which shows the current user P, selects profile A, so the
		// delete removes A while the current user stays P.
		play.Type("P", "A");
		play.Press("删除");
		Assert.Equal(new[] { "P", "B", "C" }, play.Users().Select(u => (string)u.Attribute("name")));
		Assert.Equal(("P", "P"), (menu.userName, play.Data.userName));
		play.Press("下一个");
		play.Press("下一个");
		play.Press("删除");
		Assert.Equal(new[] { "P", "B" }, play.Users().Select(u => (string)u.Attribute("name")));
		// After deleting the profile that is current and last, the current profile returns to P
		// with id 0.
		Assert.Equal(("P", 0), (menu.userName, play.Data.userId));
		play.Do("key Escape", "frames 2");
		play.Press("startTex");
		play.Press("timeModeTex");
		// With no touches, the Time run scores nothing, and the end screen's cells show P's
		// standing among the two remaining profiles.
		play.Frames(4000);
		Assert.Equal("100101", Play.Cells());
	}
}
