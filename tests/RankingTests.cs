/*
 * Tests the ranking boards, which are kept as one JSON file per class name in the test's folder.
 * They cover fetch order and time formatting, submitting a time from each submit scene, the
 * ranking and score board screens, records that outlast a restart, and unreadable files. Store
 * writes the records before the step under test, and Boot afterwards gives a new player that reads
 * them.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class RankingTests : PlayerTest
{
	/// <summary>
	/// Writes a class's records into the store as name=score pairs.
	/// </summary>
	void Store (string className, params string[] records)
	{
		// "A=300" becomes {"name":"A","score":300}; text is inserted unescaped, so names here hold
		// no quotes, commas or '='.
		File.WriteAllText (Path.Combine (store, className + ".json"), "[" + string.Join (",", records.Select (r => r.Split ('=')).Select (r => "{\"name\":\"" + r [0] + "\",\"score\":" + r [1] + "}")) + "]");
	}

	[Fact]
	public void LogoFetchesTheStoredRanking ()
	{
		Store ("GameI_Ranking", "SLOW=7265", "FAST=600");
		Boot ();
		Run ("wait 1");
		// Lowest score ranks first, and scores read as sixtieths of a second with tenths cut off:
		// 7265 is 121.08 s, shown as 2分01秒0.
		Assert.Equal ("1. FAST 0分10秒0\n2. SLOW 2分01秒0\n", QuickRanking.Instance.GetRankingByText ());
	}

	[Theory]
	[InlineData ("submiti", "GameI_Ranking", "GameII_Ranking")]
	[InlineData ("submitii", "GameII_Ranking", "GameI_Ranking")]
	public void TimeSubmitSavesTheNameOnceInItsBoard (string scene, string board, string other)
	{
		Game_Main.timer = 7265;
		Run ("load " + scene, "wait 1");
		Assert.Equal ("TIME SUBMIT", Player.GlyphText ("CharParent_SScoreNC"));
		Assert.Equal ("あなたの記録 : 2分01秒0", Text ("YourScore"));
		Assert.Equal (board, QuickRanking.Instance.rankingClassName);
		// BOB is sent after ALICE but never listed, so only one send per visit is saved.
		Run ("type ALICE", "ui Send", "type BOB", "ui Send");
		QuickRanking.Instance.FetchRanking (null);
		Assert.Equal ("1. ALICE 2分01秒0\n", QuickRanking.Instance.GetRankingByText ());
		// The board of the other submit scene gets no file at all.
		Assert.False (File.Exists (Path.Combine (store, other + ".json")));
		Click (135, 90);
		Run ("wait 104");
		Assert.Equal ("title", Scene);
	}

	[Fact]
	public void RankingScreenShowsBothBoardsAfterLoadingThenATapLeavesIt ()
	{
		Store ("GameI_Ranking", "B=900", "A=300", "C=1200");
		Store ("GameII_Ranking", "X=4000");
		Run ("load ranking", "wait 1");
		Assert.Equal ("NO", Player.GlyphText ("CharParent_GameINC"));
		Assert.Equal ("EX", Player.GlyphText ("CharParent_GameIINC"));
		Click (135, 240);
		// 4000 is 66.67 s, shown as 1分06秒6.
		Run ("wait 149");
		Assert.Equal ("1. A 0分05秒0\n2. B 0分15秒0\n3. C 0分20秒0\n", Text ("GameI_Ranking"));
		Assert.Equal ("1. X 1分06秒6\n", Text ("GameII_Ranking"));
		// Sixty more waits still leave the ranking scene up; only the second tap returns to the
		// title.
		Run ("wait 60");
		Assert.Equal ("ranking", Scene);
		Click (135, 240);
		Run ("wait 45");
		Assert.Equal ("title", Scene);
	}

	[Fact]
	public void ScoreBoardShowsTheLastFetchAndThePlayerCount ()
	{
		Store ("GameI_Ranking", "A=300", "B=900");
		Boot ();
		// The first wait lets the booted player fetch, and the score board then shows that earlier
		// result.
		Run ("wait 1", "load SampleScoreBoard", "wait 1");
		Assert.Equal ("1. A 0分05秒0\n2. B 0分15秒0\n", Text ("ScoreBoardText"));
		Assert.Equal ("Total Player Count: 2", Text ("PlayerCounter"));
		Run ("ui Back");
		Assert.Equal ("SampleGame", Scene);
	}

	[Fact]
	public void ATimeSavedInOneRunShowsInALaterRun ()
	{
		Game_Main.timer = 3600;
		// quit ends the run; the new Boot reads ALICE back from the file.
		Run ("load submitii", "wait 1", "type ALICE", "ui Send", "quit");
		Boot ();
		Run ("load ranking", "wait 152");
		Assert.Equal ("1. ALICE 1分00秒0\n", Text ("GameII_Ranking"));
	}

	[Fact]
	public void FetchKeepsTheTenLowestAndCountsAll ()
	{
		// P1 to P12 score 720 down to 60, so the ten kept run from P12 (60) to P3 (600), while the
		// count covers all twelve.
		Store ("GameI_Ranking", Enumerable.Range (1, 12).Select (i => "P" + i + "=" + (13 - i) * 60).ToArray ());
		QuickRanking.Instance.FetchRanking (null);
		string[] lines = QuickRanking.Instance.GetRankingByText ().Split ('\n', StringSplitOptions.RemoveEmptyEntries);
		Assert.Equal (10, lines.Length);
		Assert.Equal ("1. P12 0分01秒0", lines [0]);
		Assert.Equal ("10. P3 0分10秒0", lines [9]);
		bool called = false;
		QuickRanking.Instance.FetchPlayerCount (() => called = true);
		Assert.True (called);
		Assert.Equal (12, QuickRanking.Instance.PlayerCount);
	}

	[Fact]
	public void AnUnreadableStoreIsLoggedAndLeavesWhatWasKept ()
	{
		Store ("GameI_Ranking", "A=300");
		QuickRanking.Instance.FetchRanking (null);
		QuickRanking.Instance.FetchPlayerCount (null);
		// The good fetch above set the kept ranking and count; the file is then made unreadable.
		File.WriteAllText (Path.Combine (store, "GameI_Ranking.json"), "{not json");
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter ();
		// Output goes back to the console in finally, so a throw cannot leave later tests writing
		// into this log.
		Console.SetOut (log);
		int calls = 0;
		try {
			QuickRanking.Instance.FetchRanking (() => calls++);
			QuickRanking.Instance.FetchPlayerCount (() => calls++);
			QuickRanking.Instance.SaveRanking ("B", 600, () => calls++);
		} finally {
			Console.SetOut (console);
		}
		Assert.Equal (3, calls);
		// Each of the three calls still runs its callback and logs one line, and the save leaves
		// the bad file as it was.
		Assert.Equal (3, log.ToString ().Split ('\n', StringSplitOptions.RemoveEmptyEntries).Count (l => l.Contains ("unreadable")));
		Assert.Equal ("1. A 0分05秒0\n", QuickRanking.Instance.GetRankingByText ());
		Assert.Equal (1, QuickRanking.Instance.PlayerCount);
		Assert.Equal ("{not json", File.ReadAllText (Path.Combine (store, "GameI_Ranking.json")));
	}
}
