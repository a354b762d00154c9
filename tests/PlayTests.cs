using System.IO;
using UnityEngine;
using Xunit;

public class PlayTests
{
	[Fact]
	public void PreloadReadsTheChartIntoGameDataAndGoesOn()
	{
		string chart = Path.Combine(Application.dataPath, "Resources/SongFile/Song7-9.txt");
		File.WriteAllText(chart, "Singer=S\r\nSongName=N\r\nDifficult=2\r\nSongScene=3\r\nSongtempo=120\r\nSongSpeed=1.5\r\nAnimaSpeed=2\r\n1,0,4\r\n3x2\r\nEND\r\n9AZb\r\n");
		try
		{
			Game.Start("TitleMenu");
			SQL_PlayerInfo.GetInstance().Select_SongNum = 7;
			GameData.GetInstance().Difficult = 9;
			Application.LoadLevel("Preload");
			Assert.True(Game.RunUntil(() => Game.Scene == "MainGame", 0.2f));
			GameData data = GameData.GetInstance();
			Assert.Equal(new[] { 1, 0, 4, 3, 2, 0 }, new[] { data.SongData[0, 0], data.SongData[0, 1], data.SongData[0, 2], data.SongData[0, 3], data.SongData[0, 4], data.SongData[0, 5] });
			Assert.Equal(5, data.SongDataMax[0]);
			Assert.Equal(new[] { 9, 10, 35, 0 }, new[] { data.AnimaData[0], data.AnimaData[1], data.AnimaData[2], data.AnimaData[3] });
			Assert.Equal(2, data.Difficult);
			Assert.Equal(3, data.SongScene);
			Assert.Equal(0.5f, data.Tempo_Make_Delay);
			Assert.Equal(1.5f, data.Tempo_Move_Speed);
			Assert.False(SQL_PlayerInfo.GetInstance().GetSongDataflag);
		}
		finally
		{
			File.Delete(chart);
		}
	}

	[Fact]
	public void KeysTapThroughPlayerControl()
	{
		Game.Start("TitleMenu");
		SQL_PlayerInfo.GetInstance().Select_SongNum = 1;
		GameData.GetInstance().Difficult = 1;
		Application.LoadLevel("Preload");
		Assert.True(Game.RunUntil(() => Game.Scene == "MainGame", 0.2f));
		Animator hit = Game.Find<Animator>("HitPos");
		Assert.Null(hit.playing);
		Input.PressKey(KeyCode.J);
		Game.Run(0.02f);
		Assert.Equal("TouchActive", hit.playing);
	}
}
