/*
 * Plays whole games through Play and checks the results against what the static Engine holds in
 * Live and Drawn. Begin drives the settings page to choose a difficulty, and optionally a
 * Time-mode clock, before pressing a mode button. WaitFor advances frames until thrown items are
 * well inside the screen. Stroke then swipes finger 0 along each item's predicted path, and
 * Release lifts the finger. The tests assert scores, lives, clock digits, spawned clones, sounds
 * and scene changes frame by frame. Play turns off test parallelization, so the runs do not share
 * Engine at once.
 */
using UnityEngine;
using Xunit;
using static System.FormattableString;

public class PlayTests
{
	/// <summary>Sets the difficulty (and the Time mode's clock) in settings, then starts the mode.</summary>
	static Play Begin(string mode, int level = 1, string seconds = null, int seed = 1)
	{
		Play play = new Play(seed: seed);
		play.Press("gameSetTex");
		play.Press("下一页");
		// RadioButton styles are taken in draw order, so level 1 is the first one drawn; a level
		// above the number drawn makes ElementAt throw.
		play.Tap(Engine.Drawn.Where(c => c.style?.name == "RadioButton").ElementAt(level - 1));
		if (seconds != null)
		{
			// Type finds a field by the text it shows, so this order matters: the field showing 00
			// takes the seconds first, then the field showing 01 is set to 00. A seconds value of
			// 01 could make the second lookup land on the field just typed.
			play.Type("00", seconds);
			play.Type("01", "00");
		}
		play.Press("保存");
		play.Press("startTex");
		play.Press(mode);
		return play;
	}

	/// <summary>
	/// Both are looked up again on every access, so after a restart they reach the scripts of the
	/// new level rather than the destroyed ones.
	/// </summary>
	static showScore Score { get { return GameObject.Find("GameObjectScript").GetComponent<showScore>(); } }
	static gameMode Mode { get { return GameObject.Find("GameObjectScript").GetComponent<gameMode>(); } }

	static bool OnScreen(GameObject go)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(go.transform.position);
		// This keeps a 150-pixel margin on every side, so on a 1280 by 720 screen only x between
		// 150 and 1130 and y between 150 and 570 count. Items that are just entering wait until
		// they are well inside, which leaves room for a three-frame stroke.
		return p.x > 150 && p.x < Screen.width - 150 && p.y > 150 && p.y < Screen.height - 150;
	}

	/// <summary>
	/// The live objects are checked before each frame advances, so matches already present return
	/// with no frame passing. After `frames` checks that find fewer than `count` matches, the test
	/// fails. Only objects with a Rigidbody count, because Stroke reads their velocity.
	/// </summary>
	static GameObject[] WaitFor(Play play, Func<GameObject, bool> match, int count = 1, int frames = 7200)
	{
		for (int i = 0; i < frames; i++)
		{
			GameObject[] found = Engine.Live.Where(go => go.GetComponent<Rigidbody>() != null && match(go) && OnScreen(go)).ToArray();
			if (found.Length >= count)
			{
				return found;
			}
			play.Frames(1);
		}
		throw new Xunit.Sdk.XunitException("nothing came");
	}

	static GameObject WaitFor(Play play, string name)
	{
		return WaitFor(play, go => go.name == name)[0];
	}

	/// <summary>Finger 0 follows the item for three frames, beginning with this phase.</summary>
	static void Stroke(Play play, GameObject item, string phase = "Moved")
	{
		// The stub's == treats a destroyed item as null, so a slice that destroys the item ends
		// the stroke early.
		for (int i = 0; i < 3 && item != null; i++)
		{
			// The touch aims where the current velocity would carry the item in two frame steps.
			// Gravity is left out.
			Vector3 p = Camera.main.WorldToScreenPoint(item.transform.position + item.rigidbody.velocity * (2 * Engine.FrameStep));
			// The touch command takes y measured from the top, like the GUI rects that Tap sends,
			// so the bottom-left screen y is flipped: on a 720-high screen, p.y = 600 is sent as
			// 120.
			play.Do(Invariant($"touch 0 {(i == 0 ? phase : "Moved")} {p.x} {Screen.height - p.y}"), "frames 1");
		}
	}

	static void Release(Play play)
	{
		play.Do("touch 0 Ended 0 0", "frames 1");
	}

	[Fact]
	public void ModeButtonLoadsLevel1WithItsModeAndTheLevelMusic()
	{
		using Play play = new Play();
		play.Press("startTex");
		play.Press("lifeModeTex");
		Assert.Equal("Level1", Engine.loadedLevel);
		Assert.Equal(1, play.Data.gameMode);
		Assert.Equal("levelAudio", play.Data.bgSound.clip.name);
		Assert.True(play.Data.bgSound.isPlaying);
	}

	[Fact]
	public void SpawnerLaunchesFromTheBottomAtLevelOneAndFromTheSidesWithTheGhostAtLevelFive()
	{
		foreach (int level in new[] { 1, 5 })
		{
			using Play play = Begin("infiniteModeTex", level);
			HashSet<string> names = new HashSet<string>();
			HashSet<int> sides = new HashSet<int>();
			// The first item's vertical speed is recorded so that the test can check it rose from
			// below, and later that it is gone.
			GameObject item = WaitFor(play, go => go.GetComponent<hitFruit>() != null)[0];
			float rising = item.rigidbody.velocity.y;
			for (int i = 0; i < 60 * 60; i++)
			{
				play.Frames(1);
				foreach (GameObject go in Engine.Live.Where(go => go.name.EndsWith("(Clone)")))
				{
					names.Add(go.name);
					// Clones with neither hitFruit nor hamster count as side 0, so 0 is always
					// present once any clone appears. Level 5 must add sides 1 and 2 as well.
					sides.Add(go.GetComponent<hitFruit>()?.createPos ?? go.GetComponent<hamster>()?.createPos ?? 0);
				}
			}
			Assert.True(rising > 0 && item == null);
			Assert.Contains("hamster00(Clone)", names);
			Assert.Equal(level == 5, names.Contains("ghostHead(Clone)"));
			Assert.Equal(level == 5 ? new[] { 0, 1, 2 } : new[] { 0 }, sides.Order());
		}
	}

	[Fact]
	public void SlicingAFruitScoresOneWithHalvesAColouredSplashAndTheKnifeSound()
	{
		using Play play = Begin("infiniteModeTex");
		GameObject apple = WaitFor(play, "apple00(Clone)");
		int score = Score.score;
		// Finger 1 goes down first, so the knife light must follow finger 0 by its id rather than
		// by its order among the touches.
		play.Do("touch 1 Began 5 5", "frames 1");
		Stroke(play, apple, "Began");
		Assert.True(apple == null);
		Assert.Equal(0, GameObject.Find("knifeLight2").GetComponent<trackPos>().fingerId);
		Assert.Equal(score + 1, Score.score);
		Assert.Contains(Engine.Live, go => go.name == "apple00_firstFruit(Clone)");
		Assert.Contains(Engine.Live, go => go.name == "apple00_secondFruit(Clone)");
		Assert.Equal(Color.cyan, Engine.Live.First(go => go.name.StartsWith("apple00_splash")).renderer.material.color);
		Assert.Contains(Engine.Live, go => go.name == "knifeSoundObject" && go.audio.isPlaying && go.audio.clip.name == "knifeSound");
	}

	[Fact]
	public void GoldAppleAddsFifteenMoreAndTheHamsterTakesFiveAndALife()
	{
		using Play endless = Begin("infiniteModeTex");
		GameObject gold = WaitFor(endless, "goldApple00(Clone)");
		int score = Score.score;
		Stroke(endless, gold, "Began");
		Release(endless);
		// 16 is the point every slice gives plus the gold apple's 15 extra.
		Assert.Equal(score + 16, Score.score);
		Assert.Contains(Engine.Live, go => go.guiTexture?.texture.name == "addOrDecTexture4");
		using Play play = Begin("lifeModeTex", seed: 9);
		GameObject hamster = WaitFor(play, "hamster00(Clone)");
		// The score is forced to 20 so that the hamster's loss of five shows plainly as 15.
		Score.score = 20;
		int life = Mode.life;
		Stroke(play, hamster, "Began");
		Release(play);
		Assert.Equal(15, Score.score);
		Assert.Equal(life - 1, Mode.life);
		Assert.Contains(Engine.Live, go => go.guiTexture?.texture.name == "addOrDecTexture0");
		Assert.Contains(Engine.Live, go => go.name == "hamster00_xRed(Clone)");
	}

	[Fact]
	public void MissedFruitCostsOnePointARedCrossAndALifeInLifeMode()
	{
		using Play play = Begin("lifeModeTex");
		// Select is lazy, so the second WaitFor only runs after the first fruit is stroked, and it
		// may find a new fruit. Cutting two first makes the score positive before the miss.
		foreach (GameObject fruit in new[] { 1, 2 }.Select(i => WaitFor(play, go => go.GetComponent<hitFruit>() != null)[0]))
		{
			Stroke(play, fruit, "Began");
			Release(play);
		}
		for (int i = 0; i < 3600; i++)
		{
			(int score, int life) = (Score.score, Mode.life);
			play.Frames(1);
			// Life is read before each frame. The first drop must come from 6, cost exactly one
			// point and leave a red cross; the first knife turns red only a frame later.
			if (Mode.life < life)
			{
				Assert.True(score > 0);
				Assert.Equal(score - 1, Score.score);
				Assert.Equal(6, life);
				Assert.Contains(Engine.Live, go => go.name.EndsWith("_xRed(Clone)") && go.GetComponent<showTexture>().myColor.Equals(Color.red));
				play.Frames(1);
				Assert.Equal(Color.red, Mode.knife[0].GetComponent<showTexture>().myColor);
				return;
			}
		}
		Assert.Fail("no fruit was missed");
	}

	[Fact]
	public void FourSlicesInOneTouchAddFiveAndShowTheirLabel()
	{
		using Play play = Begin("infiniteModeTex", 5);
		GameObject[] fruit = WaitFor(play, go => go.GetComponent<hitFruit>() != null && go.name != "goldApple00(Clone)", 4);
		int score = Score.score;
		Stroke(play, fruit[0], "Began");
		foreach (GameObject item in fruit.Skip(1))
		{
			Stroke(play, item);
		}
		Release(play);
		Assert.All(fruit, item => Assert.True(item == null));
		Assert.Equal(score + 4 + 5, Score.score);
		Assert.Contains(Engine.Live, go => go.guiTexture?.texture.name == "addOrDecTexture1");
	}

	[Fact]
	public void ComboRulesAndLifeGains()
	{
		using Play play = Begin("lifeModeTex", seed: 9);
		showScore score = Score;
		(int add, int label)[] combos = { (5, 2), (6, 3), (4, 1) };
		foreach ((int slices, int label) in combos)
		{
			// Putting the finger down starts the quick-knife window. The slice count and life are
			// then forced, instead of real fruit being cut.
			play.Do("touch 0 Began 5 5", "frames 1");
			Assert.True(score.quickKnife);
			if (slices == 4)
			{
				// After 179 frames of holding, the window is still open; 5 frames later it has
				// closed with the finger still down. So it ends between frames 180 and 184, and
				// the combo is scored without a release.
				play.Frames(178);
				Assert.True(score.quickKnife);
			}
			(score.addOrDec, Mode.life) = (slices, 4);
			int before = score.score;
			if (slices == 4)
			{
				play.Frames(5);
				Assert.False(score.quickKnife);
			}
			else
			{
				Release(play);
			}
			// The bonus is indexed by slices minus 4: 4 gives 5, 5 gives 8 and 6 gives 10, so
			// slices 5 picks index 1 and adds 8.
			Assert.Equal(before + new[] { 5, 8, 10 }[slices - 4], score.score);
			Assert.Contains(Engine.Live, go => go.guiTexture?.texture.name == "addOrDecTexture" + label);
			play.Frames(1);
			// Only a six-slice combo returns a life: life goes from 4 to 5, and the second knife
			// turns back to white.
			Assert.Equal(slices == 6 ? 5 : 4, Mode.life);
			Assert.Equal(slices == 6 ? Color.white : Color.red, Mode.knife[1].GetComponent<showTexture>().myColor);
			Release(play);
		}
		// The last combo left life at 4. Another 51 points must raise it to 5 and show an active
		// Sphere2 clone.
		score.score += 51;
		play.Frames(2);
		Assert.Equal(5, Mode.life);
		Assert.Contains(Engine.Live, go => go.name == "Sphere2(Clone)" && go.active);
	}

	[Fact]
	public void CutGhostHidesReappearsBobsThrowsFruitWhileItLaughsThreeTimesThenGoes()
	{
		using Play play = Begin("infiniteModeTex", 2);
		GameObject ghost = WaitFor(play, "ghostHead(Clone)");
		Stroke(play, ghost, "Began");
		Release(play);
		// A cut ghost is first hidden, then shown again 30 frames later, kinematic and laughing.
		Assert.False(ghost.GetComponent<MeshRenderer>().enabled);
		play.Frames(30);
		Assert.True(ghost.GetComponent<MeshRenderer>().enabled);
		Assert.True(ghost.rigidbody.isKinematic);
		GameObject laugh = GameObject.Find("smileSoundObject");
		Assert.Equal("ghostSmileSound", laugh.audio.clip.name);
		HashSet<GameObject> thrown = new HashSet<GameObject>();
		float low = ghost.transform.position.y, high = low;
		int frames = 0;
		// The loop runs until the ghost is destroyed, capped at 600 frames. It collects fruit
		// within half a unit of the ghost in x and y as thrown, and tracks its lowest and highest
		// y to measure the bob.
		for (; ghost != null && frames < 600; frames++)
		{
			thrown.UnionWith(Engine.Live.Where(go => go.GetComponent<hitFruit>() != null && Math.Abs(go.transform.position.x - ghost.transform.position.x) < 0.5f && Math.Abs(go.transform.position.y - ghost.transform.position.y) < 0.5f));
			(low, high) = (Math.Min(low, ghost.transform.position.y), Math.Max(high, ghost.transform.position.y));
			play.Frames(1);
		}
		Assert.InRange(frames, 140, 160);
		Assert.True(laugh == null);
		Assert.NotEmpty(thrown);
		Assert.InRange(high - low, 0.8f, 1.2f);
		using Play level5 = Begin("infiniteModeTex", 5);
		// At level 5 a ghost can appear already hidden without being cut.
		WaitFor(level5, go => go.name == "ghostHead(Clone)" && !go.GetComponent<MeshRenderer>().enabled);
	}

	static int[] Clock()
	{
		// These are digit cells drawn in the right fifth of the screen, in draw order. A cell is
		// the strip coordinate times 11, rounded: x = 0.4545 gives 5.
		return Engine.Drawn.Where(c => c.texture?.name == "digitTexture" && c.rect.x > Screen.width * 0.8f).Select(c => (int)Math.Round(c.texCoords.Value.x * 11)).ToArray();
	}

	[Fact]
	public void TimeModeCountsDownTheSettingsClockThenGoesToEnd()
	{
		using Play play = Begin("timeModeTex");
		Assert.Equal(new[] { 0, 1, 10, 0, 0 }, Clock());
		play.Frames(62);
		Assert.Equal(new[] { 0, 0, 10, 5, 9 }, Clock());
		play.Frames(3720);
		Assert.Equal("End", Engine.loadedLevel);
	}

	[Fact]
	public void LifeModeTurnsOneKnifeRedForEachLossAndTheFifthEndsIt()
	{
		using Play play = Begin("lifeModeTex");
		// Knives counts the xTexture draws on the top row in white or in red.
		int[] Knives(bool red) => Engine.Drawn.Where(c => c.texture?.name == "xTexture" && c.rect.y == 0 && c.color.Equals(red ? Color.red : Color.white)).Select(c => 1).ToArray();
		Assert.Equal(5, Knives(false).Length);
		for (int frames = 0; Engine.loadedLevel == "Level1" && frames < 7200; frames++)
		{
			int life = Mode.life;
			play.Frames(1);
			// Red knives match the life read before the frame: 6 lives show none red, and each
			// lost life adds one, until a loss ends the level.
			Assert.Equal(6 - life, Knives(true).Length);
		}
		Assert.Equal("End", Engine.loadedLevel);
	}

	[Fact]
	public void EndlessModeHasNoClockNoLivesAndNoEnd()
	{
		using Play play = Begin("infiniteModeTex");
		play.Frames(60 * 90);
		Assert.Equal("Level1", Engine.loadedLevel);
		Assert.Empty(Clock());
		Assert.DoesNotContain(Engine.Drawn, c => c.texture?.name == "xTexture" && c.rect.y == 0);
	}

	[Fact]
	public void EndSavesANewBestDrawsScoreAndRankAndReturnsToTheMenu()
	{
		using Play play = Begin("timeModeTex", seconds: "03");
		while (Engine.loadedLevel == "Level1")
		{
			GameObject fruit = Engine.Live.FirstOrDefault(go => go.GetComponent<hitFruit>() != null && OnScreen(go));
			play.Frames(1);
			if (fruit != null)
			{
				Stroke(play, fruit, "Began");
				Release(play);
			}
		}
		play.Frames(1);
		int best = play.Data.userScore;
		Assert.True(best > 0);
		Assert.Equal(best, (int)play.Users()[0].Elements().First().Attribute("highestScore"));
		Assert.Equal("10" + best + "101", Play.Cells());
		Assert.Equal("menuAudio", play.Data.bgSound.clip.name);
		Assert.True(play.Data.bgSound.isPlaying);
		play.Do("key Escape", "frames 2");
		Assert.Equal("Start", Engine.loadedLevel);
		play.Press("startTex");
		play.Press("timeModeTex");
		// The settings clock is still three seconds, so 250 frames without slicing reach End. The
		// saved best must stay unchanged.
		play.Frames(250);
		Assert.Equal("End", Engine.loadedLevel);
		Assert.Equal(best, (int)play.Users()[0].Elements().First().Attribute("highestScore"));
		play.Press("mainMenuTex");
		Assert.Equal("Start", Engine.loadedLevel);
	}

	[Fact]
	public void PauseStopsPlayAndItsMenuResumesRestartsOrLeaves()
	{
		using Play play = Begin("infiniteModeTex");
		Assert.Equal((1f, false), (Time.timeScale, play.Script<showButton>().isPause));
		AudioSource music = play.Data.bgSound;
		GameObject item = WaitFor(play, go => go.GetComponent<hitFruit>() != null)[0];
		// The game is paused three ways in turn: the button, the Escape key and the host's
		// background command. The Regain button ends each pause.
		foreach (string pause in new[] { "PauseButton", "key Escape", "background" })
		{
			if (pause == "PauseButton")
			{
				play.Press(pause);
			}
			else
			{
				play.Do(pause, "frames 2");
			}
			Vector3 at = item.transform.position;
			int count = Engine.Live.Count;
			play.Frames(60);
			// While paused for 60 frames, time is frozen, the music is silent, the item has not
			// moved and no object has been added or removed.
			Assert.Equal((0f, false, at, count), (Time.timeScale, music.isPlaying, item.transform.position, Engine.Live.Count));
			play.Press("RegainButton");
			Assert.Equal((1f, true), (Time.timeScale, music.isPlaying));
		}
		// Sound2Button mutes the music: resuming leaves it off until Sound1Button turns it back
		// on.
		play.Press("Sound2Button");
		play.Press("PauseButton");
		play.Press("RegainButton");
		Assert.False(music.isPlaying);
		play.Press("Sound1Button");
		Assert.True(music.isPlaying);
		GameObject level = GameObject.Find("GameObjectScript");
		play.Press("PauseButton");
		play.Press("RestartButton");
		Assert.Equal((1f, "Level1"), (Time.timeScale, Engine.loadedLevel));
		// A restart reloads Level1, so the old level's object now counts as destroyed.
		Assert.True(level == null);
		play.Press("PauseButton");
		play.Press("MenuButton");
		Assert.Equal(("Start", "menuAudio", true), (Engine.loadedLevel, music.clip.name, music.isPlaying));
		play.Press("Sound2Button");
		play.Press("startTex");
		play.Press("lifeModeTex");
		// The mute set on the menu carries into the level: the level music is loaded but not
		// playing.
		Assert.Equal(("levelAudio", false), (music.clip.name, music.isPlaying));
	}
}
