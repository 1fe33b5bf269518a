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
		Assert.Equal(new[] { "Time", "Life" }, user.Elements("gameMode").Select(m => (string)m.Attribute("name")));
		play.Press("startTex");
		play.Press("timeModeTex");
		Assert.Equal("Level1", Engine.loadedLevel);
		play.Press("PauseButton");
		play.Press("MenuButton");
		Assert.Equal("Start", Engine.loadedLevel);
		Assert.Single(Engine.Live, go => go.name == "GameData(Clone)");
		Assert.Single(Engine.Live, go => go.name == "TextureToFile(Clone)");
		Assert.Empty(Engine.errors);
	}
}
