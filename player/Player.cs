/*
 * Sets up the engine stub so the game's own scripts can run from a console, and turns typed
 * command lines into frames, mouse input and text dumps. The constructor clears the engine's
 * shared static state and registers prefabs and placeholder sprites. It then gives each scene name
 * a builder that makes the named and tagged objects the scripts look up, and loads "rogo". Run
 * parses one line at a time, and output receives a "scene NAME" line on every load. GlyphText
 * reads CharParent's private glyph table by reflection to turn font sprites back into characters.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the Unity player's part: registers the prefabs, placeholder sprites and clips, builds each
/// scene's objects, and turns typed commands into frames and mouse input.
/// </summary>
public class Player
{
	/// <summary>
	/// Sprite font_N stands for glyphs[N], so the font sprites registered below and GlyphText's
	/// lookup both depend on this table's length and order.
	/// </summary>
	static readonly string glyphs = (string)typeof (CharParent).GetField ("glyphTable", BindingFlags.NonPublic | BindingFlags.Static).GetValue (null);

	readonly TextWriter output;

	public Player (TextWriter output)
	{
		this.output = output;
		// Engine.Reset clears objects, resources, scene builders, handlers and the frame count,
		// but not FadeChange's static flags, so those are cleared by hand. A second Player, such
		// as one per test, then starts from the same state.
		Engine.Reset ();
		FadeChange.isFadeIn = false;
		FadeChange.isFadeOut = false;
		// AddResource takes a registered GameObject out of the live object list, so the prefab
		// never gets Start or Update; only its copies run.
		Prefab<BGChip> ("Prefabs/BGChip");
		Prefab<CharChip> ("Prefabs/CharChip");
		for (int i = 0; i < glyphs.Length; i++) {
			Engine.AddResource ("Images/font_" + i, new Sprite { name = "font_" + i });
		}
		// Placeholder card sprites game_card_0 to game_card_241; only their names are ever read.
		for (int i = 0; i < 242; i++) {
			Engine.AddResource ("Images/game_card_" + i, new Sprite { name = "game_card_" + i });
		}

		// Builders run inside Engine.Load after the roots that were not kept are removed.
		// Positions are world units, and the camera stub maps them to pixels as 135 + 100x and 240
		// + 100y. For example, Button_Start at (0, 0), 1.6 by 0.4, covers pixels 55–215 by
		// 220–260.
		Engine.Scenes ["rogo"] = () => {
			Common (true);
			Make ("Rogo", 0, 0).AddComponent<RogoTimer> ();
		};
		Engine.Scenes ["title"] = () => {
			Common (false);
			Make ("Copyright", 0, -2.2f).AddComponent<Text> ();
			Button ("Button_Start", "Button_Start", 0, 0, 1.6f, 0.4f);
			Button ("Button_Ranking", "Button_Ranking", 0, -0.6f, 1.6f, 0.4f);
			Button ("Button_STest", "Button_STest", 0, -1.2f, 1.6f, 0.4f);
			// The controller is added last, so it comes after the scene's other objects in the
			// engine's creation-order Start and Update passes.
			Background<Title_ButtonCtrl> ();
		};
		Engine.Scenes ["lsel"] = () => {
			Common (false);
			Make ("CharParent_LSelNC", -0.52f, 1.8f).AddComponent<CharParent> ();
			string[] tags = { "Button_Start", "Button_Ranking", "Button_STest", "Button_BNext", "Button_BPrev", "Button_BPlay", "Button_SNext", "Button_SPrev" };
			for (int i = 0; i < tags.Length; i++) {
				// Index i goes to column i % 2 and row i / 2. For i = 3, x = -0.6 + 1.2 = 0.6 and
				// y = 0.9 - 0.6 = 0.3, which is pixel (195, 270).
				Button ("Button_" + i, tags [i], -0.6f + 1.2f * (i % 2), 0.9f - 0.6f * (i / 2), 1.0f, 0.5f);
			}
			Button ("Button_OK", "Button_OK", 0, -1.8f, 1.0f, 0.5f);
			Background<LSel_ButtonCtrl> ();
		};
		Engine.Scenes ["game"] = () => {
			Common (false);
			Make ("CharParent_TimerNC", -1.2f, 2.2f).AddComponent<CharParent> ();
			Make ("CharParent_Timer", -0.64f, 2.2f).AddComponent<CharParent> ();
			Make ("CharParent_CountD", 0, 0).AddComponent<CharParent> ();
			// At (1.0, 2.15) the pause button sits at pixel (235, 455); it has no tag.
			Button ("Button_Pause", "Untagged", 1.0f, 2.15f, 0.5f, 0.4f);
			Button ("Button_Back", "Button_OK", 0, -2.2f, 1.0f, 0.3f);
			Make ("BGParent_Main", 0, 0).AddComponent<BGParent> ();
			Make ("GameMain", 0, 0).AddComponent<Game_Main> ();
		};
		// Both submit scenes share one builder.
		Engine.Scenes ["submiti"] = Engine.Scenes ["submitii"] = () => {
			Common (true);
			Make ("CharParent_SScoreNC", -0.44f, 1.8f).AddComponent<CharParent> ();
			Make ("YourScore", 0, 1.0f).AddComponent<Text> ();
			Make ("NameSpace", 0, 0.5f).AddComponent<InputField> ();
			Button ("Button_OK", "Button_OK", 0, -1.5f, 1.0f, 0.5f);
			Background<Submit_ButtonCtrl> ();
			Submit_NameSend send = Make ("NameSend", 0, 0).AddComponent<Submit_NameSend> ();
			// "ui Send" calls NSend on the NameSend component made just above.
			Make ("Send", 0, 0).AddComponent<UIButton> ().onClick = send.NSend;
		};
		Engine.Scenes ["ranking"] = () => {
			Common (true);
			Make ("CharParent_GameINC", -1.2f, 1.9f).AddComponent<CharParent> ();
			Make ("GameI_Ranking", -1.2f, 1.7f).AddComponent<Text> ();
			Make ("CharParent_GameIINC", -1.2f, 0.0f).AddComponent<CharParent> ();
			Make ("GameII_Ranking", -1.2f, -0.2f).AddComponent<Text> ();
			Background<Ranking_ButtonCtrl> ();
		};
		Engine.Scenes ["stest"] = () => {
			Common (false);
			Make ("CharParent_STestNC", -0.4f, 1.8f).AddComponent<CharParent> ();
			Make ("CharParent_BGMNC", -1.0f, 0.8f).AddComponent<CharParent> ();
			Make ("CharParent_BGMTrack", -0.08f, 0.8f).AddComponent<CharParent> ();
			Make ("CharParent_SENC", -1.0f, -0.4f).AddComponent<CharParent> ();
			Make ("CharParent_SETrack", -0.08f, -0.4f).AddComponent<CharParent> ();
			string[] tags = { "Button_BPrev", "Button_BPlay", "Button_BNext", "Button_SPrev", "Button_SPlay", "Button_SNext" };
			for (int i = 0; i < tags.Length; i++) {
				// The buttons form three columns and two rows. For i = 4 (Button_SPlay), x = -0.7
				// + 0.7 = 0 and y = 0.4 - 1.2 = -0.8, which is pixel (135, 160).
				Button (tags [i], tags [i], -0.7f + 0.7f * (i % 3), 0.4f - 1.2f * (i / 3), 0.5f, 0.3f);
			}
			Button ("Button_OK", "Button_OK", 0, -1.8f, 1.0f, 0.5f);
			Background<STest_ButtonCtrl> ();
		};
		// This builder does not call Common, so no Fade or SoundManager is made here, and a
		// QuickRanking is made only if no active one exists.
		Engine.Scenes ["SampleScoreBoard"] = () => {
			if (GameObject.Find ("QuickRanking") == null) {
				Make ("QuickRanking", 0, 0).AddComponent<QuickRanking> ();
			}
			SampleScoreBoard board = Make ("ScoreBoard", 0, 0).AddComponent<SampleScoreBoard> ();
			board.scoreBoardText = Make ("ScoreBoardText", -1.2f, 1.8f).AddComponent<Text> ();
			board.playerCounter = Make ("PlayerCounter", -1.2f, -1.8f).AddComponent<Text> ();
			Make ("Back", 0, -2.1f).AddComponent<UIButton> ().onClick = board.BackToMainGame;
		};
		Engine.SceneLoaded = name => output.WriteLine ("scene " + name);
		Engine.Load ("rogo");
	}

	/// <summary>
	/// Runs one command; false for quit.
	/// </summary>
	public bool Run (string line)
	{
		// Removing empty entries stops repeated spaces from shifting argument indices. A blank
		// line gives no words, FirstOrDefault returns null, and nothing happens. Number parses
		// with the invariant culture, so "1.5" reads the same in every locale.
		string[] words = line.Trim ().Split (' ', StringSplitOptions.RemoveEmptyEntries);
		float Number (int i) => float.Parse (words [i], CultureInfo.InvariantCulture);

		switch (words.FirstOrDefault ()) {
		case null:
			break;
		case "quit":
			return false;
		case "wait":
			// The count is truncated, so "wait 2.9" runs 2 frames, and zero or a negative count
			// runs none.
			for (int i = (int)Number (1); i > 0; i--) {
				Engine.Frame ();
			}
			break;
		case "click":
			// A click takes two frames: in the first, GetMouseButtonDown is true, and the second
			// lets the held state clear.
			Engine.Press (Number (1), Number (2));
			Engine.Frame ();
			Engine.Release ();
			Engine.Frame ();
			break;
		case "press":
			// Press and release only change state; a later wait delivers it to the scripts.
			Engine.Press (Number (1), Number (2));
			break;
		case "release":
			Engine.Release ();
			break;
		case "type":
			foreach (InputField field in Engine.Roots.SelectMany (Family).Select (go => go.GetComponent<InputField> ()).Where (f => f != null)) {
				// Substring(4) drops "type" from the trimmed line, so inner spaces of the typed
				// text stay intact.
				field.text = line.Trim ().Substring (4).Trim ();
			}
			break;
		case "ui":
			// A name that is not found, or an object with no UIButton, does nothing, but a frame
			// still runs.
			GameObject.Find (words [1])?.GetComponent<UIButton> ()?.onClick ();
			Engine.Frame ();
			break;
		case "load":
			Engine.Load (words [1]);
			break;
		case "show":
			output.WriteLine ("scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene ().name + " frame " + Engine.FrameCount);
			// A named object that is not found gives null, and Show skips it.
			foreach (GameObject go in words.Length > 1 ? new[] { GameObject.Find (words [1]) } : Engine.Roots.ToArray ()) {
				Show (go, "");
			}
			AudioSource bgm = GameObject.Find ("SoundManager")?.GetComponent<SoundManager> ().bgmSource;
			output.WriteLine ("music " + (bgm?.clip == null ? "none" : bgm.clip.name + (bgm.isPlaying ? " playing" : " stopped")));
			output.WriteLine ("effects " + (Engine.OneShots.Count == 0 ? "none" : string.Join (" ", Engine.OneShots.Select (c => c.name))));
			// Clearing means each show lists only the effects played since the previous one.
			Engine.OneShots.Clear ();
			break;
		default:
			output.WriteLine ("unknown command: " + words [0]);
			break;
		}
		return true;
	}

	/// <summary>
	/// The text that a CharParent's glyphs spell.
	/// </summary>
	public static string GlyphText (string name)
	{
		// Skip(1) drops the parent itself. Each active descendant's sprite name "font_N" loses its
		// first five characters, leaving N, and glyphs[N] is the character. For example, font_3
		// then font_0 spell glyphs[3] then glyphs[0]. A child whose sprite is null gives '?'.
		return string.Concat (Family (GameObject.Find (name)).Skip (1).Select (g => g.GetComponent<SpriteRenderer> ().sprite?.name.Substring (5)).Select (n => n == null ? '?' : glyphs [int.Parse (n)]));
	}

	static System.Collections.Generic.IEnumerable<GameObject> Family (GameObject go)
	{
		// Gives the object, then its active descendants depth first in child order; an inactive
		// child hides its whole subtree.
		return new[] { go }.Concat (go.transform.Cast<Transform> ().Where (t => t.gameObject.activeInHierarchy).SelectMany (t => Family (t.gameObject)));
	}

	void Show (GameObject go, string indent)
	{
		if (go == null || !go.activeInHierarchy) {
			return;
		}
		Vector3 p = go.transform.position;
		string line = string.Format (CultureInfo.InvariantCulture, "{0}{1} ({2:0.00}, {3:0.00})", indent, go.name, p.x, p.y);
		SpriteRenderer sr = go.GetComponent<SpriteRenderer> ();
		if (go.tag != "Untagged") {
			line += " tag " + go.tag;
		}
		if (sr != null) {
			line += (sr.sprite == null ? "" : " sprite " + sr.sprite.name) + " color " + sr.color;
		}
		// Text is taken in this order: a CharParent's glyphs, then Text, then InputField. Newlines
		// are escaped so each object stays on one output line.
		string text = go.GetComponent<CharParent> () != null ? GlyphText (go.name) : go.GetComponent<Text> ()?.text ?? go.GetComponent<InputField> ()?.text;
		if (text != null) {
			line += " text \"" + text.Replace ("\n", "\\n") + "\"";
		}
		output.WriteLine (line);
		foreach (Transform child in go.transform) {
			Show (child.gameObject, indent + "  ");
		}
	}

	/// <summary>
	/// What every scene of the game has: the Fade, and the SoundManager and (where asked) the
	/// QuickRanking when the scripts have not carried them over.
	/// </summary>
	static void Common (bool ranking)
	{
		// QuickRanking and SoundManager are made only when no active one is found, so copies kept
		// across loads are not duplicated. Fade is made fresh in every scene.
		if (ranking && GameObject.Find ("QuickRanking") == null) {
			Make ("QuickRanking", 0, 0).AddComponent<QuickRanking> ();
		}
		if (GameObject.Find ("SoundManager") == null) {
			SoundManager sm = Make ("SoundManager", 0, 0).AddComponent<SoundManager> ();
			sm.bgmSource = sm.gameObject.AddComponent<AudioSource> ();
			sm.seSource = sm.gameObject.AddComponent<AudioSource> ();
			// Only slots that already exist in the arrays are filled, with clips named bgm_i and
			// se_i; show and the tests read these names.
			for (int i = 0; i < sm.bgmtrack.Length; i++) {
				sm.bgmtrack [i] = new AudioClip { name = "bgm_" + i };
			}
			for (int i = 0; i < sm.setrack.Length; i++) {
				sm.setrack [i] = new AudioClip { name = "se_" + i };
			}
		}
		GameObject fade = Make ("Fade", 0, 0);
		// A 2.7 by 4.8 unit box is the full 270 by 480 pixel screen at 100 pixels a unit. Opaque
		// black at sortingOrder 100 hides the scene until FadeChange lowers its alpha.
		fade.transform.localScale = new Vector3 (2.7f, 4.8f, 1);
		SpriteRenderer sr = fade.AddComponent<SpriteRenderer> ();
		sr.color = new Color (0, 0, 0, 1);
		sr.sortingOrder = 100;
		fade.AddComponent<FadeChange> ();
	}

	static GameObject Make (string name, float x, float y)
	{
		GameObject go = new GameObject (name);
		go.transform.position = new Vector3 (x, y, 0);
		return go;
	}

	static void Button (string name, string tag, float x, float y, float w, float h)
	{
		GameObject go = Make (name, x, y);
		go.tag = tag;
		go.AddComponent<SpriteRenderer> ();
		// Physics2D.OverlapPoint tests clicks against this w by h box, centred on (x, y).
		go.AddComponent<Collider2D> ().size = new Vector2 (w, h);
	}

	static void Background<T> () where T : MonoBehaviour, new ()
	{
		GameObject go = Make ("Background", 0, 0);
		go.AddComponent<SpriteRenderer> ();
		go.AddComponent<T> ();
	}

	static void Prefab<T> (string path) where T : MonoBehaviour, new ()
	{
		// Substring(8) drops "Prefabs/", so the prefab object is named, for example, BGChip.
		GameObject go = new GameObject (path.Substring (8));
		go.AddComponent<SpriteRenderer> ();
		go.AddComponent<T> ();
		Engine.AddResource (path, go);
	}
}

/// <summary>
/// A UI button: the player's `ui NAME` command calls its onClick.
/// </summary>
public class UIButton : MonoBehaviour
{
	public Action onClick;
}
