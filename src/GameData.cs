/*
 * Holds the play state shared between scenes in one lazily created instance. GetInstance builds it
 * on the first call and returns that same object afterwards. InitData drops it, so the next
 * GetInstance starts again from the field defaults. It is a plain class rather than a component,
 * so scene loads do not destroy it while the static reference holds it.
 */
using UnityEngine;

public class GameData  {

	private static GameData instance;
	//NewData
	//Opening
	public float StartGameDelay;
	public float EndGameDelay;
	public string SceneName;

	//=====================
	public int[,] SongData=new int[3,2000];
	public int[] AnimaData=new int[2000];
	//Song Data Value
	public int[] HitMax=new int[3];
	public int[] SongDataMax=new int[3];

	//--------------------
	public int[] HitCountNow=new int[3]; //Show Key Object = Now Object
	public int[] HitControlCount=new int[3]; //Hit Control
	//HP

	public float Energe=10;
	public float EnergeAddUnit;


	public int PlayerCombo;
	public int PlayerCombo_Max;
	public int PlayerScore;
	public int PlayerHit;
	public int PlayerMiss;

	public int Song_Status;   // Song Word
	public int Song_Tempo_Status; // 0=None,1=Song,2=Tmepo,3=Song+Tempo.
	public string Singer;
	public string SongName;


	//BasicData
	public int Difficult; //Diffcult Level;
	public int SongScene;

	//BackUp
	public bool[] SongLockFlag=new bool[30];

	//Dancer
	public float Tempo_Make_Delay;
	public float Tempo_Move_Speed;
	public float AnimaSpeed;
	public float ShowDelay;

	//==============

	public static GameData GetInstance()
	{
		if(instance==null)
		{
			instance=new GameData();
			Debug.Log("================   new GameData   ================");
		}
		
		return instance;
	}

	public static void InitData()
	{
		if(instance!=null)
		{
			instance=null;
			Debug.Log(" ================ GameData InitData ================");
		}
	}
}
