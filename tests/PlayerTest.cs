/*
 * End-to-end test base that runs the console player through text commands against a temporary
 * store folder created for each test instance. The constructor points NCMB_DATA at that folder and
 * boots a player whose output is discarded. Run, Click and WaitUntil drive the player, and the
 * static helpers read the active scene, UI text and sound manager. Dispose deletes the folder and
 * its contents.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in's state is static.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Runs the console player as a user would, with an NCMB store folder of the test's own.
/// </summary>
public abstract class PlayerTest : IDisposable
{
	protected readonly string store = Directory.CreateTempSubdirectory ().FullName;
	protected Player player;

	protected PlayerTest ()
	{
		// Set before the first Boot, so the player started here sees this instance's own folder.
		Environment.SetEnvironmentVariable ("NCMB_DATA", store);
		Boot ();
	}

	public void Dispose ()
	{
		Directory.Delete (store, true);
	}

	protected void Boot ()
	{
		// Tests call this again after writing records, to start a fresh player over the same
		// folder.
		player = new Player (TextWriter.Null);
	}

	protected void Run (params string[] lines)
	{
		foreach (string line in lines) {
			player.Run (line);
		}
	}

	protected void Click (float x, float y)
	{
		// The invariant culture keeps '.' as the decimal mark, giving "click 1.5 2" rather than
		// "click 1,5 2".
		Run (string.Format (CultureInfo.InvariantCulture, "click {0} {1}", x, y));
	}

	protected void WaitUntil (Func<bool> done)
	{
		// Steps at most 1000 single waits, so a condition that never holds ends in a failed assert
		// instead of a hang.
		for (int i = 0; i < 1000 && !done (); i++) {
			Run ("wait 1");
		}
		Assert.True (done ());
	}

	protected static string Scene => SceneManager.GetActiveScene ().name;

	protected static string Text (string name) => GameObject.Find (name).GetComponent<UnityEngine.UI.Text> ().text;

	protected static SoundManager Sound => GameObject.Find ("SoundManager").GetComponent<SoundManager> ();
}
