/*
 * Drives whole screens through the console player and checks scene names, frame counts, glyph
 * text, sprite names and Game_Main statics. Screen tests cover the logo timing, the title,
 * number-select and sound-test buttons. Card tests start a level, read the dealt board from
 * Game_Main.cards, and click a card at the pixel computed from Game_Main.ofsx, ofsy and scale.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ScreenTests : PlayerTest
{
	[Fact]
	public void LogoFadesInAndLoadsTitleAtFrame240 ()
	{
		// Losing 0.05 a frame, the fade needs 20 updates to go from opaque to clear, so by frame
		// 40 it must be finished.
		Run ("wait 40");
		Assert.False (FadeChange.isFadeIn);
		Assert.Equal (0f, GameObject.Find ("Fade").GetComponent<SpriteRenderer> ().color.a);
		// A requested scene loads at the end of a frame, so the logo still shows after frame 239
		// and the title appears after frame 240.
		Run ("wait 199");
		Assert.Equal ("rogo", Scene);
		Run ("wait 1");
		Assert.Equal ("title", Scene);
		Assert.Equal (240, Engine.FrameCount);
	}

	/// <summary>
	/// (135, 240), (135, 180) and (135, 120) are world (0, 0), (0, -0.6) and (0, -1.2), the Start,
	/// Ranking and STest buttons. (135, 400) is world y 1.6, which hits no button.
	/// </summary>
	[Theory]
	[InlineData (135, 240, "lsel")]
	[InlineData (135, 180, "ranking")]
	[InlineData (135, 120, "stest")]
	[InlineData (135, 400, "title")]
	public void TitleButtonsFlashFadeAndLoadTheirScene (float x, float y, string scene)
	{
		Run ("load title", "wait 1");
		Assert.Equal ("(C) Sample Studio 2018-" + System.DateTime.Now.Year, Text ("Copyright"));
		Assert.Equal ("bgm_0", Sound.bgmSource.clip.name);
		Click (x, y);
		// The scene changes exactly on the 104th frame after the click's two frames.
		Run ("wait 103");
		Assert.Equal ("title", Scene);
		Run ("wait 1");
		Assert.Equal (scene, Scene);
		Assert.Equal (scene != "stest", Sound.bgmCheck ());
	}

	/// <summary>
	/// Each point is a grid button's centre: (75, 330) is world (-0.6, 0.9), Button_0. (135, 60) is
	/// world (0, -1.8), Button_OK, which returns to the title and leaves the level at -1.
	/// </summary>
	[Theory]
	[InlineData (75, 330, "game", 0)]
	[InlineData (195, 330, "game", 1)]
	[InlineData (75, 270, "game", 2)]
	[InlineData (195, 270, "game", 3)]
	[InlineData (75, 210, "game", 4)]
	[InlineData (195, 210, "game", 5)]
	[InlineData (75, 150, "game", 6)]
	[InlineData (195, 150, "game", 7)]
	[InlineData (135, 60, "title", -1)]
	public void NumberSelectButtonsLoadTheirLevel (float x, float y, string scene, int level)
	{
		// Game_Main's statics outlive a test, so the level is set before each run.
		Game_Main.level = -1;
		Run ("load lsel", "wait 1");
		Assert.Equal ("NUMBER SELECT", Player.GlyphText ("CharParent_LSelNC"));
		Click (x, y);
		Run ("wait 104");
		Assert.Equal (scene, Scene);
		Assert.Equal (level, Game_Main.level);
	}

	[Fact]
	public void SoundTestStepsWithWrapAndPlays ()
	{
		Run ("load stest", "wait 1");
		Assert.Equal ("SOUND TEST", Player.GlyphText ("CharParent_STestNC"));
		Assert.False (Sound.bgmCheck ());
		// (65, 280) is world (-0.7, 0.4), Button_BPrev. Stepping back from 00 shows 11, so the
		// track number wraps.
		Click (65, 280);
		Assert.Equal ("11", Player.GlyphText ("CharParent_BGMTrack"));
		Click (135, 280);
		Assert.True (Sound.bgmCheck ());
		Assert.Equal ("bgm_10", Sound.bgmSource.clip.name);
		Click (205, 280);
		Assert.Equal ("00", Player.GlyphText ("CharParent_BGMTrack"));
		Click (135, 280);
		Assert.False (Sound.bgmCheck ());
		Click (65, 160);
		Assert.Equal ("05", Player.GlyphText ("CharParent_SETrack"));
		Click (205, 160);
		Click (205, 160);
		Assert.Equal ("01", Player.GlyphText ("CharParent_SETrack"));
		// Clearing first means only the play click's effect is counted.
		Engine.OneShots.Clear ();
		Click (135, 160);
		Assert.Equal ("se_1", Assert.Single (Engine.OneShots).name);
		Click (135, 60);
		Run ("wait 104");
		Assert.Equal ("title", Scene);
	}
}

public class CardGameTests : PlayerTest
{
	void StartGame (int level)
	{
		Game_Main.level = level;
		Run ("load game", "wait 1");
		WaitUntil (() => Game_Main.gamef == 1);
	}

	void ClickCard (int j, int i)
	{
		// The cell centre, offset 16 + 32j across and 24 + 48i up from ofsx and ofsy, is scaled
		// and added to the screen centre (135, 240).
		Click (135 + (Game_Main.ofsx + 16 + 32 * j) * Game_Main.scale, 240 + (Game_Main.ofsy + 24 + 48 * i) * Game_Main.scale);
	}

	/// <summary>
	/// Chips are named row first: BGChip_i_j.
	/// </summary>
	static string Chip (int j, int i) => GameObject.Find ("BGChip_" + i + "_" + j).GetComponent<SpriteRenderer> ().sprite.name;

	/// <summary>
	/// The two cells of each pair value, in value order.
	/// </summary>
	static (int, int)[][] Pairs () => Enumerable.Range (0, Game_Main.cardc)
		.GroupBy (k => Game_Main.cards [k]).OrderBy (g => g.Key)
		.Select (g => g.Select (k => (k % Game_Main.cardw, k / Game_Main.cardw)).ToArray ()).ToArray ();

	[Fact]
	public void CountdownAfterFadeInThenTimerCountsFrames ()
	{
		Game_Main.level = 0;
		Run ("load game", "wait 1");
		Assert.Equal ("TIMER:", Player.GlyphText ("CharParent_TimerNC"));
		string shown = "";
		// Each new countdown text is recorded once, and the fade must already be over whenever a
		// new one appears.
		while (Game_Main.gamef == 0) {
			Run ("wait 1");
			string now = Player.GlyphText ("CharParent_CountD");
			if (now != "" && !shown.EndsWith (now + " ")) {
				Assert.False (FadeChange.isFadeIn);
				shown += now + " ";
			}
		}
		Assert.Equal ("3 2 1 START! ", shown);
		// The timer gains 1 a frame. For 4000: 4000 / 3600 = 1 minute; 400 / 60 = 6 seconds; 40 /
		// 6 = 6 tenths, giving 01'06"6.
		Run ("wait 4000");
		Assert.Equal (4000, Game_Main.timer);
		Assert.Equal ("01'06\"6", Player.GlyphText ("CharParent_Timer"));
	}

	[Theory]
	[InlineData (0, 2, 4, 120)]
	[InlineData (1, 3, 4, 120)]
	[InlineData (2, 4, 5, 120)]
	[InlineData (3, 6, 6, 120)]
	[InlineData (4, 7, 8, 120)]
	[InlineData (5, 12, 8, 120)]
	[InlineData (6, 15, 16, 120)]
	[InlineData (7, 15, 16, 241)]
	public void EachLevelDealsItsBoardFaceDownInPairs (int level, int w, int h, int back)
	{
		// w and h are the board size and back is the face-down sprite index for each level.
		StartGame (level);
		Assert.Equal (w * h, GameObject.Find ("BGParent_Main").transform.childCount);
		for (int k = 0; k < w * h; k++) {
			Assert.Equal ("game_card_" + back, Chip (k % w, k / w));
		}
		Assert.All (Pairs (), p => Assert.Equal (2, p.Length));
		Assert.Equal (w * h / 2, Pairs ().Length);
	}

	[Fact]
	public void MatchStaysUpMismatchTurnsBackAndOtherClicksAreIgnored ()
	{
		StartGame (0);
		(int, int)[][] pairs = Pairs ();
		var (aj, ai) = pairs [0] [0];
		var (bj, bi) = pairs [0] [1];
		var (cj, ci) = pairs [1] [0];
		// World x -1.15 is left of the board, so nothing flips.
		Click (20, 240);
		Assert.Equal (-1, Game_Main.flipdx [0]);
		ClickCard (aj, ai);
		// A second click on a card that is already up does not count as the second flip.
		ClickCard (aj, ai);
		Assert.Equal ("game_card_0", Chip (aj, ai));
		Assert.Equal (-1, Game_Main.flipdx [1]);
		ClickCard (cj, ci);
		// a and c are up as a mismatch, so clicking b is ignored. They stay up for 17 more frames
		// and turn back on the 18th.
		ClickCard (bj, bi);
		Assert.Equal ("game_card_120", Chip (bj, bi));
		Run ("wait 17");
		Assert.Equal ("game_card_1", Chip (cj, ci));
		Run ("wait 1");
		Assert.Equal ("game_card_120", Chip (aj, ai));
		Assert.Equal ("game_card_120", Chip (cj, ci));
		ClickCard (aj, ai);
		ClickCard (bj, bi);
		Run ("wait 20");
		Assert.Equal ("game_card_0", Chip (aj, ai));
		Assert.Equal ("game_card_0", Chip (bj, bi));
		// Level 0's 2 by 4 board drops from 8 unmatched cards to 6 after one pair.
		Assert.Equal (6, Game_Main.cardc);
		Assert.Equal (1, Game_Main.gamef);
	}

	[Theory]
	[InlineData (0, "title", 0)]
	[InlineData (6, "submiti", 0)]
	[InlineData (7, "submitii", 121)]
	public void ClearingTheBoardShowsOkThatLeadsOn (int level, string scene, int face)
	{
		StartGame (level);
		(int, int)[][] pairs = Pairs ();
		foreach ((int, int)[] pair in pairs) {
			ClickCard (pair [0].Item1, pair [0].Item2);
			ClickCard (pair [1].Item1, pair [1].Item2);
			Run ("wait 20");
		}
		Assert.Equal ("game_card_" + face, Chip (pairs [0] [1].Item1, pairs [0] [1].Item2));
		Assert.Equal (3, Game_Main.gamef);
		Assert.Equal ("CLEAR!!", Player.GlyphText ("CharParent_CountD"));
		// (135, 20) is world (0, -2.2), Button_Back.
		Click (135, 20);
		Run ("wait 104");
		Assert.Equal (scene, Scene);
	}

	[Fact]
	public void HoldingPauseASecondQuitsToTitleAndEarlyReleaseDoesNot ()
	{
		StartGame (0);
		// Holding pause for 30 frames and then releasing leaves quitc at 0. A press counts from
		// the next frame, so quitf sets on the 60th held frame.
		Run ("press 235 455", "wait 30", "release", "wait 2");
		Assert.Equal (0, Game_Main.quitc);
		Run ("press 235 455", "wait 59");
		Assert.False (Game_Main.quitf);
		Run ("wait 1");
		Assert.True (Game_Main.quitf);
		Run ("release", "wait 30");
		Assert.Equal ("title", Scene);
	}
}
