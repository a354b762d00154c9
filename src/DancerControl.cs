/*
 * Drives the stage dancers from the shared GameData while both song flags equal 1. Each frame adds
 * to ShowDelay, and each time that reaches Tempo_Make_Delay (one beat, which MainGameControl then
 * takes off ShowDelay) one AnimaData entry is consumed. Energe shows or hides the back and front
 * teams and selects a special or normal animation for the main and sub dancers.
 */
using UnityEngine;

public class DancerControl : MonoBehaviour {

	private GameData GameData;
	public Animator MainDancer;


	//Sub Dancer
	public Animator[] Dancer=new Animator[4];

	public GameObject[] DanceTeam=new GameObject[2];// 0=backup,1=frontup

	/// <summary>
	/// Index of the next AnimaData entry. It advances once a beat, even for zero entries.
	/// </summary>
	private int DanceCount;

	private bool SpecialFlag;


	// Use this for initialization
	void Awake()
	{
		GameData=GameData.GetInstance();

	}
	void Start () 
	{
		DanceCount=0;
		SpecialFlag=false;

	}
	
	// Update is called once per frame
	void Update () 
	{
		ActiveChange(Time.deltaTime);
	}

	private void ActiveChange(float dt)
	{
		if(GameData.Song_Tempo_Status==1 && GameData.Song_Status==1)
		{
			GameData.ShowDelay+=dt;
			// MainGameControl takes Tempo_Make_Delay off ShowDelay at each beat, so this holds once a
			// beat.
			if(GameData.ShowDelay>=GameData.Tempo_Make_Delay)
			{
				//SetActive
				if(GameData.Energe<37) //Frontup
				{
					if(DanceTeam[1].activeSelf)
					{
						DanceTeam[1].SetActive(false);
					}
					if(GameData.Energe<15)// Backup
					{
						if(DanceTeam[0].activeSelf)
						{
							DanceTeam[0].SetActive(false);
						}

					}
				}



				if(GameData.AnimaData[DanceCount]!=0)
				{
					// Showing needs a non-zero entry and an Energe strictly above 15 or 37. At
					// exactly 15 the back team keeps its state, and at exactly 37 the front team
					// does.
					if(GameData.Energe>15)// Backup
					{
						if(!DanceTeam[0].activeSelf)
						{
							DanceTeam[0].SetActive(true);
						}
						if(GameData.Energe>37)//Frontup
						{
							if(!DanceTeam[1].activeSelf)
							{
								DanceTeam[1].SetActive(true);
							}

						}
					}

					if(GameData.Energe==50)
					{
						// SpecialFlag makes the special play once per stretch at 50. Any non-zero
						// entry below 50 clears the flag.
						if(!SpecialFlag)
						{
							SpecialFlag=true;

							//Song_Num=Scene 2 or 4=Guitar
							if(GameData.SongScene==2 || GameData.SongScene==4)
							{
								MainDancer.Play("gutar_Bunny_04");
							}
							else if(GameData.SongScene==5)
							{
								MainDancer.Play("Jp_Bunny_SP2");
								
							}
							
							else //Scene 3=Rock
							{
								MainDancer.Play("Rock_Bunny_SP2");
								
							}
						}

					}

					else
					{
						if(SpecialFlag)
						{
							SpecialFlag=false;
						}
						//Song_Num=Scene 2 or 4=Guitar
						if(GameData.SongScene==2 || GameData.SongScene==4)
						{
							// Entry n picks gutar_Bunny_0 followed by n mod 3 plus 1, so entry 4
							// plays gutar_Bunny_02.
							MainDancer.Play("gutar_Bunny_0"+(GameData.AnimaData[DanceCount]%3+1));

						}
						//Scene 3=Rock
						else
						{
							// Scene 5 also lands here outside its special.
							MainDancer.Play("Active_0"+GameData.AnimaData[DanceCount]);

						}
					}

					for(int i=0;i<Dancer.Length;i++)
					{
						Dancer[i].Play("Active_0"+GameData.AnimaData[DanceCount]);
					}


				}

				DanceCount++;
			}
		}

	}
}
