/*
 * Plays charts in the MainGame scene by stepping frames and pressing keys, then reads results off
 * the GameData and SQL_PlayerInfo singletons. Play enters a song from the title scene with song
 * and difficulty already set. Tap waits for a named note to come near the hit line and presses the
 * key for a note kind. Distance is a note's x offset from HitPos and turns negative once the note
 * is past the line. The tests cover chart loading, judging bands, scoring, energy, pausing and the
 * score digits.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayTests
{
	/// <summary>
	/// Indexed by note kind as the chart stores it, so kind 1 presses J and kind 4 presses K.
	/// </summary>
	static readonly KeyCode[] Keys = { KeyCode.A, KeyCode.J, KeyCode.F, KeyCode.K, KeyCode.D };

	public static void Play(int song, int difficult)
	{
		Game.Start("TitleMenu");
		SQL_PlayerInfo.GetInstance().Select_SongNum = song;
		GameData.GetInstance().Difficult = difficult;
		Application.LoadLevel("Preload");
		Assert.True(Game.RunUntil(() => Game.Scene == "MainGame", 0.2f));
	}

	// Runs until note k is this near the hit line, then taps it with the key of the given kind.
	static void Tap(int k, float near, int kind)
	{
		// The null check must come first, because Distance looks the note up by name and would
		// throw before the note spawns.
		Assert.True(Game.RunUntil(() => GameObject.Find("TEMPO_" + k) != null && Distance(k) < near, 10f));
		Input.PressKey(Keys[kind]);
		Engine.Frame(1f / 60f);
	}

	static float Distance(int k)
	{
		return GameObject.Find("TEMPO_" + k).transform.position.x - GameObject.Find("HitPos").transform.position.x;
	}

	[Fact]
	public void PreloadReadsTheChartIntoGameDataAndGoesOn()
	{
		string chart = Path.Combine(Application.dataPath, "Resources/SongFile/Song7-9.txt");
		File.WriteAllText(chart, "Singer=S\r\nSongName=N\r\nDifficult=2\r\nSongScene=3\r\nSongtempo=120\r\nSongSpeed=1.5\r\nAnimaSpeed=2\r\n1,0,4\r\n3x2\r\nEND\r\n9AZb\r\n");
		CultureInfo culture = CultureInfo.CurrentCulture;
		// A de-DE culture uses a comma as its decimal separator, so SongSpeed=1.5 reading back as
		// 1.5 shows the chart is not parsed with the current culture.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			Play(7, 9);
			GameData data = GameData.GetInstance();
			// Both note rows land in row 0 as 1, 0, 4, 3, 2 with a 0 after them, and SongDataMax
			// counts those five values.
			Assert.Equal(new[] { 1, 0, 4, 3, 2, 0 }, Enumerable.Range(0, 6).Select(i => data.SongData[0, i]));
			Assert.Equal(5, data.SongDataMax[0]);
			Assert.Equal(new[] { 9, 10, 35, 0 }, data.AnimaData.Take(4));
			Assert.Equal(2, data.Difficult);
			Assert.Equal(3, data.SongScene);
			Assert.Equal(0.5f, data.Tempo_Make_Delay);
			Assert.Equal(1.5f, data.Tempo_Move_Speed);
			Assert.False(SQL_PlayerInfo.GetInstance().GetSongDataflag);
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
			File.Delete(chart);
		}
	}

	[Fact]
	public void KeysTapThroughPlayerControl()
	{
		Play(1, 1);
		Animator hit = Game.Find<Animator>("HitPos");
		Assert.Null(hit.playing);
		Input.PressKey(KeyCode.J);
		Game.Run(0.02f);
		Assert.Equal("TouchActive", hit.playing);
	}

	[Fact]
	public void ARightTapNearTheLineScoresAndAWrongOneMisses()
	{
		Play(1, 1);
		GameData data = GameData.GetInstance();
		Game.Run(1.9f);
		Assert.False(Game.Find<AudioSource>("VoiceProcess").isPlaying);
		Assert.True(Game.RunUntil(() => Game.Find<AudioSource>("VoiceProcess").isPlaying, 0.5f));
		Tap(0, 0.4f, 1);
		Assert.Equal(1, data.PlayerHit);
		Assert.Equal(10, data.PlayerScore);
		Assert.Equal(1, data.PlayerCombo);
		// Energy starts from 10 and a perfect adds 50 / 16 * 2 = 6.25, giving 16.25.
		Assert.Equal(10f + 50f / 16 * 2, data.Energe);
		Assert.NotNull(GameObject.Find("Appraisal_PERFECT(Clone)"));
		// A tap 1.0 from the line still scores 10, but it is judged GREAT.
		Tap(4, 1.0f, 2);
		Assert.NotNull(GameObject.Find("Appraisal_GREAT(Clone)"));
		Assert.Equal(20, data.PlayerScore);
		Assert.Equal(2, data.PlayerCombo);
		// Note 8 pressed with the kind-2 key counts as a miss: combo drops to 0, and score and hit
		// count stay the same.
		Tap(8, 0.4f, 2);
		Assert.Equal(2, data.PlayerHit);
		Assert.Equal(1, data.PlayerMiss);
		Assert.Equal(0, data.PlayerCombo);
		Assert.Equal(20, data.PlayerScore);
		// HitControlCount goes up for each note handled, tapped or not, so untouched note 12 adds
		// one without adding a hit.
		Assert.Equal(3, data.HitControlCount[0]);
		Assert.True(Game.RunUntil(() => data.HitControlCount[0] == 4, 3f));
		Assert.True(Distance(12) < -1f);
		Assert.Equal(2, data.PlayerHit);
	}

	[Fact]
	public void TheBandsOfEachDifficulty()
	{
		Play(1, 1);
		Assert.True(Game.RunUntil(() => GameObject.Find("TEMPO_0") != null, 3f));
		TempoMove note = GameObject.Find("TEMPO_0").GetComponent<TempoMove>();
		float[] distances = { 0f, -0.29f, 0.45f, -0.55f, 0.65f, -1.05f, 1.15f, -1.19f, 1.25f };
		// Bands run from 1 to 3, with 0 for outside. Odd difficulties use the first row and even
		// ones the narrower second, so 0.45 is band 1 on difficulty 1 but band 2 on difficulty 2.
		int[][] bands = { new[] { 1, 1, 1, 2, 2, 2, 3, 3, 0 }, new[] { 1, 1, 2, 2, 3, 0, 0, 0, 0 } };
		for (int difficult = 1; difficult <= 4; difficult++)
		{
			GameData.GetInstance().Difficult = difficult;
			for (int i = 0; i < distances.Length; i++)
			{
				note.transform.position = new Vector3(-6 + distances[i], 0, 0);
				Assert.Equal(bands[(difficult - 1) % 2][i], note.CheckTempoDistance(0));
			}
		}
	}

	[Fact]
	public void ComboMultipliesTheScoreAndTheScoreShowsAsDigits()
	{
		Play(3, 4);
		GameData data = GameData.GetInstance();
		int[] combos = { 4, 9, 14, 19, 99 };
		float[] multipliers = { 1.2f, 1.3f, 1.3f, 1.4f, 5f };
		int score = 0;
		for (int k = 0; k < combos.Length; k++)
		{
			int kind = data.SongData[0, k];
			Assert.True(Game.RunUntil(() => GameObject.Find("TEMPO_" + k) != null && Distance(k) < 0.25f, 10f));
			data.PlayerCombo = combos[k];
			Input.PressKey(Keys[kind]);
			Engine.Frame(1f / 60f);
			int[] perfect = { 25, 45, 75, 100 };
			// A perfect adds its base plus the truncated base times the multiplier, so kind 1 at
			// combo 4 adds 25 + 30 = 55.
			score += perfect[kind - 1] + (int)(perfect[kind - 1] * multipliers[k]);
			Assert.Equal(score, data.PlayerScore);
		}
		string digits = score.ToString();
		for (int i = 0; i < digits.Length; i++)
		{
			// Score_1 holds the ones digit, so the string is read from its end.
			Assert.Equal("number03_" + digits[digits.Length - 1 - i], Game.Find<SpriteRenderer>("Score_" + (i + 1)).sprite.name);
		}
		Assert.Equal(100, data.PlayerCombo_Max);
	}

	[Fact]
	public void EnergyStopsAtFiftyAndBelowZeroEndsTheSong()
	{
		Play(1, 1);
		GameData data = GameData.GetInstance();
		data.Energe = 49.9f;
		Tap(0, 0.4f, 1);
		// Energy is held at 50 rather than going past it, and full energy sets paper_cut's Status.
		Assert.Equal(50f, data.Energe);
		Assert.True(Game.Find<Animator>("paper_cut").GetBool("Status"));
		data.Energe = 1f;
		// Note 4 scored with the kind-2 key above, so this kind-1 press is expected to push energy
		// below 0. Energy stops at 0 and the song's status values move to 2 and 3.
		Tap(4, 0.4f, 1);
		Assert.Equal(0f, data.Energe);
		Assert.Equal(2, data.Song_Status);
		Assert.Equal(3, data.Song_Tempo_Status);
	}

	[Fact]
	public void PauseStopsTimeAndMusicAndEscapeGoesBack()
	{
		Play(1, 1);
		Game.Run(3f);
		GameObject control = GameObject.Find("GameControl");
		control.SendMessage("Button_Pause");
		Assert.False(Game.Find<AudioSource>("VoiceProcess").isPlaying);
		Vector3 position = GameObject.Find("TEMPO_0").transform.position;
		Game.Run(1f);
		Assert.Equal(position, GameObject.Find("TEMPO_0").transform.position);
		control.SendMessage("Button_Resume");
		Assert.True(Game.Find<AudioSource>("VoiceProcess").isPlaying);
		Game.Run(0.1f);
		Assert.NotEqual(position, GameObject.Find("TEMPO_0").transform.position);
		control.SendMessage("Button_Escape");
		Assert.True(Game.RunUntil(() => Game.Scene == "GameMenu", 0.1f));
		Assert.Equal(0, GameData.GetInstance().PlayerScore);
	}
}
