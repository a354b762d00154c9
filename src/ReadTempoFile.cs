/*
 * Loads the chart for the selected song and difficulty when the component starts, naming it from
 * the player's chosen song number and the current difficulty. Start calls the Resources-based
 * reader, which reads up to fifty text lines, takes seven key=value header fields, then digit note
 * codes up to a line ending in END, then digit or capital-letter animation codes. Parsed text is
 * staged in the static GameRead holder, then converted into the GameData singleton, and finally
 * the flag on the SQL_PlayerInfo singleton is set. Two file-system readers take the same layout
 * from the data folder; the Multi one fills three note tracks instead of animation data.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public class ReadTempoFile : MonoBehaviour
{
	private GameData GameData;
	private SQL_PlayerInfo SQL_PlayerInfo;
	
	string description;
	
	string filename;
	
	/// <summary>
	/// Both singletons are cached here because Unity runs Awake before Start, so they exist when
	/// Start builds the chart name.
	/// </summary>
	void Awake()
	{
		GameData = GameData.GetInstance ();
		SQL_PlayerInfo = SQL_PlayerInfo.GetInstance ();
	}
	
	/// <summary>
	/// The chart name joins the chosen song number and the current difficulty, e.g. song 3 at
	/// difficulty 2 gives Song3-2; the difficulty used here is later replaced by the value parsed
	/// from the chart header.
	/// </summary>
	void Start ()
	{
			/*對照歌曲*檔案名稱*/
		filename = "Song"+SQL_PlayerInfo.Select_SongNum+"-"+GameData.Difficult;
		
	    Debug.Log("filename="+filename);
		
		Debug.Log("filename="+filename);
		Debug.Log("Read_Mode");
		GetSongData_ANDROID();
	}
	
	void Update ()
	{
		if (SQL_PlayerInfo.GetSongDataflag)
		{
			SQL_PlayerInfo.GetSongDataflag = false;
			Application.LoadLevel(GameData.SceneName);
		}
	}
	
	/*取得SongData(電腦)_Single*/
	private void GetSongData_EditorMode()
	{
		Debug.Log("GetD2Config Application.dataPath="+Application.dataPath);
		// Same naming as Start plus the .txt extension, e.g. <dataPath>/Song3-2.txt.
		string	urlPath=Application.dataPath+"/Song"+SQL_PlayerInfo.Select_SongNum
						//(1-1) 1是指user 第幾首歌  ,第二個數字 是指難度
						+"-"+GameData.Difficult+".txt";
		Debug.Log("urlPath="+urlPath);
		
		// A missing file is only logged; GameData and the ready flag are left unchanged.
		if (!File.Exists(urlPath)) //讀檔是否存在檔案
		{Debug.Log (">>> Open Config.TXT failed ! <<<");}
		
		else
		{
			StreamReader ConfigData = File.OpenText(urlPath);
			int line=0;
			int AnimaStartLine=0;
			// Fifty slots cap how much of the chart is read; lines past the fiftieth are never
			// seen.
			string[] IniData=new string[50]{string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,
											string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,
											string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,
											string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,
											string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,
											string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,
											string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,
											string.Empty};
			
			//下面就開始讀取選擇文件目錄下的文件的內容了，我們把它讀取出來的東西可以送進陣列或者是其他集合之中
			for(line=0 ;line <50;line++)
			{
				//使用ReadLine方法讀取一行的內容，讀取內容放進(IniData[line]) 的陣列中
				IniData[line] = ConfigData.ReadLine();
				//判斷是否讀完，如輸完了，跳出
				if(IniData[line]==null)
				{break;}
			}//for(line=0 ;line <50;line++)
			ConfigData.Close();
			// line now holds the count of lines read: the index of the first null, or 50 when the
			// file has at least fifty lines.
			Debug.Log("行數="+line);
			
			if(line <=50)
			{
				/*切割出=號後面的資料*/
				string[] SplitData=IniData[0].Split(new Char [] {'='});
				// Each of the first seven lines must be key=value: Split puts the text after the
				// first '=' (up to any second '=') in element 1, and a line without '=' throws.
				// Carriage returns are removed so the later numeric parses see clean text.
				GameRead.Singer=SplitData[1].Replace("\r",string.Empty);

				SplitData=IniData[1].Split(new Char [] {'='});
				GameRead.SongName=SplitData[1].Replace("\r",string.Empty);

				SplitData=IniData[2].Split(new Char [] {'='});
				GameRead.Difficult=SplitData[1].Replace("\r",string.Empty);

				SplitData=IniData[3].Split(new Char [] {'='});
				GameRead.SongScene=SplitData[1].Replace("\r",string.Empty);

				SplitData=IniData[4].Split(new Char [] {'='});
				GameRead.Songtempo=SplitData[1].Replace("\r",string.Empty);

				SplitData=IniData[5].Split(new Char [] {'='});
				GameRead.SongSpeed=SplitData[1].Replace("\r",string.Empty);
				
				SplitData=IniData[6].Split(new Char [] {'='});
				GameRead.AnimaSpeed=SplitData[1].Replace("\r",string.Empty);
				
				/*Config.trk 內的音符資料*/
				int j=0;
				// Note lines start right after the seven header lines and run until a line ending
				// in END.
				for(int i=7;i<line;i++)
				{
					// The END line closes the note section and contributes no notes; the animation
					// section starts on the following line.
					if(IniData[i].EndsWith("END"))
					{
						AnimaStartLine=i+1;
						Debug.Log("====break===="+AnimaStartLine);
						break;
					}
					else
					{
						GameRead.SongData=IniData[i];
					}
					
					for(int k=0;k<IniData[i].Length;k++)
					{
						// Only digits become notes; separators and other characters are skipped.
						// For example "1,0,2" stores 1, 0 and 2 in columns j, j+1 and j+2 and
						// raises SongDataMax[0] by 3.
						if(GameRead.SongData[k] >= '0' && GameRead.SongData[k] <= '9')
						{
							GameData.SongData[0,j]=GameRead.SongData[k];
							// 48 is the character code of '0', so subtracting it turns the digit
							// character into its value, e.g. '7' becomes 7.
							GameData.SongData[0,j] -= (char)48;
							
							GameData.SongDataMax[0]++;//紀錄音符多少(陣列)
							
							j++;
						}
					}//for(int k=0;k<ini[i].Length;k++)
				}//for(int i=7;i<line;i++)
				
				/*Config.trk 內的動畫資料*/
				j=0;
				// Every remaining line read after END is animation data, to the last line read.
				for(int i=AnimaStartLine;i<line;i++)
				{
					GameRead.AnimaData=IniData[i];
					
					for(int k=0;k<IniData[i].Length;k++)
					{
						if(GameRead.AnimaData[k] >= '0' && GameRead.AnimaData[k] <= '9')//等於數字就=執行
						{
							GameData.AnimaData[j]=GameRead.AnimaData[k];
							GameData.AnimaData[j] -= (char)48;
							j++;
						}
						else if(GameRead.AnimaData[k] >= 'A' && GameRead.AnimaData[k] <= 'Z')//等於字母就=執行
						{
							GameData.AnimaData[j]=GameRead.AnimaData[k];
							// 55 is the code of 'A' minus 10, so capitals map to 10 through 35,
							// e.g. 'C' (67) becomes 12; lower-case letters and punctuation are
							// ignored.
							GameData.AnimaData[j] -= (char)55;
							j++;
						}
					}//for(int k=0;k<ini[i].Length;k++)
				}//for(int i=AnimaStartLine;i<line;i++)

				GameData.Singer	=	GameRead.Singer;
				GameData.SongName	=	GameRead.SongName;
				// int.Parse throws on non-integer text, so the header difficulty and scene fields
				// must be whole numbers; this overwrites the difficulty that named the file.
				GameData.Difficult	=	int.Parse(GameRead.Difficult);
				GameData.SongScene	=	int.Parse(GameRead.SongScene);//場景難度
				GameData.SceneName=	"MainGame";//場景名稱
				// Converts beats per minute to seconds per beat: a tempo of 120 gives 60 / 120 =
				// 0.5. A tempo of 0 gives infinity, since float division does not throw.
				GameData.Tempo_Make_Delay = (float)60 / float.Parse(GameRead.Songtempo, CultureInfo.InvariantCulture);//拍子生成
				GameData.Tempo_Move_Speed = float.Parse(GameRead.SongSpeed, CultureInfo.InvariantCulture);//歌曲
				GameData.AnimaSpeed	=	float.Parse(GameRead.AnimaSpeed, CultureInfo.InvariantCulture);//動畫
				
				Debug.Log ("===============將資料放到GameData==================");
				Debug.Log("Difficult=["+GameData.Difficult+"]");
				Debug.Log("SongScene=["+GameData.SongScene+"]");
				Debug.Log("Tempo_Make_Delay=["+GameData.Tempo_Make_Delay+"]");
				Debug.Log("Tempo_Move_Speed=["+GameData.Tempo_Move_Speed+"]");
				Debug.Log("AnimaSpeed=["+GameData.AnimaSpeed+"]");
				
				// Set last, so it only becomes true after every parse above succeeds; an exception
				// earlier leaves it unchanged.
				SQL_PlayerInfo.GetSongDataflag=true;
				Debug.Log ("GetSongDataflag = "+SQL_PlayerInfo.GetSongDataflag);
			}//if(line <=50)
			else
			{
				Debug.Log (">>> Read Config.TXT data mismatch ! <<<"+line);
			}//else
		}//else
	}


	
	/*取得SongData(電腦)_Multi*/
	private void GetSongData_Multi_EditorMode()
	{
		Debug.Log("GetD2Config Application.dataPath="+Application.dataPath);
		// Multi charts use the SongMulti_ prefix with the same song-difficulty suffix.
		string	urlPath=Application.dataPath+"/SongMulti_"+SQL_PlayerInfo.Select_SongNum
						//(1-1) 1是指user 第幾首歌  ,第二個數字 是指難度
						+"-"+GameData.Difficult+".txt";
		Debug.Log("urlPath="+urlPath);
		
		if (!File.Exists(urlPath)) //讀檔是否存在檔案
		{Debug.Log (">>> Open Config.TXT failed ! <<<");}
		
		else
		{
			StreamReader ConfigData = File.OpenText(urlPath);
			int line=0;
			int AnimaStartLine=0;
			string[] IniData=new string[50]{string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,
											string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,
											string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,
											string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,
											string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,
											string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,
											string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,
											string.Empty};
			
			for(line=0 ;line <50;line++)
			{
				IniData[line] = ConfigData.ReadLine();
				if(IniData[line]==null)
				{break;}
			}
			ConfigData.Close();
			Debug.Log("行數="+line);
			
			if(line <=50)
			{

				/*切割出=號後面的資料*/
				string[] SplitData=IniData[0].Split(new Char [] {'='});
				GameRead.Singer=SplitData[1].Replace("\r",string.Empty);

				SplitData=IniData[1].Split(new Char [] {'='});
				GameRead.SongName=SplitData[1].Replace("\r",string.Empty);

				SplitData=IniData[2].Split(new Char [] {'='});
				GameRead.Difficult=SplitData[1].Replace("\r",string.Empty);

				SplitData=IniData[3].Split(new Char [] {'='});
				GameRead.SongScene=SplitData[1].Replace("\r",string.Empty);

				SplitData=IniData[4].Split(new Char [] {'='});
				GameRead.Songtempo=SplitData[1].Replace("\r",string.Empty);

				SplitData=IniData[5].Split(new Char [] {'='});
				GameRead.SongSpeed=SplitData[1].Replace("\r",string.Empty);
				
				SplitData=IniData[6].Split(new Char [] {'='});
				GameRead.AnimaSpeed=SplitData[1].Replace("\r",string.Empty);
				
				int j=0;
				int k=0;
				// The first track begins right after the seven header lines.
				AnimaStartLine=7;
				// Three note tracks follow one another, each closed by a line ending in END;
				// AnimaStartLine is reused to hold where the next track begins, so track k fills
				// row k of SongData.
				for(k=0;k<3;k++)
				{
					// Resetting j starts each track at column 0 of its own row.
					j=0;												
					for(int i=AnimaStartLine;i<line;i++)
					{
						if(IniData[i].EndsWith("END"))
						{
							AnimaStartLine=i+1;
							Debug.Log("====break===="+AnimaStartLine);
							break;
						}
						else
						{
							GameRead.SongData=IniData[i];
						}
						
						for(int l=0;l<IniData[i].Length;l++)
						{
							if(GameRead.SongData[l] >= '0' && GameRead.SongData[l] <= '9')
							{
								GameData.SongData[k,j]=GameRead.SongData[l];
								GameData.SongData[k,j] -= (char)48;
								
								// Each track counts its own notes in SongDataMax[k].
								GameData.SongDataMax[k]++;//紀錄音符多少(陣列)
								
								j++;
							}
						}//for(int l=0;l<IniData[i].Length;l++)
					}//for(int i=AnimaStartLine;i<line;i++)
				}//for(k=0;k<3;k++)

				GameData.Singer	=	GameRead.Singer;
				GameData.SongName	=	GameRead.SongName;
				GameData.Difficult	=	int.Parse(GameRead.Difficult);
				GameData.SongScene	=	int.Parse(GameRead.SongScene);//場景難度
				// This reader fills no animation data and selects the MultiGame scene instead of
				// MainGame.
				GameData.SceneName=	"MultiGame";//場景名稱
				GameData.Tempo_Make_Delay = (float)60 / float.Parse(GameRead.Songtempo, CultureInfo.InvariantCulture);//拍子生成
				GameData.Tempo_Move_Speed = float.Parse(GameRead.SongSpeed, CultureInfo.InvariantCulture);//歌曲
				GameData.AnimaSpeed	=	float.Parse(GameRead.AnimaSpeed, CultureInfo.InvariantCulture);//動畫
				
				Debug.Log ("===============將資料放到GameData==================");
				Debug.Log("Difficult=["+GameData.Difficult+"]");
				Debug.Log("SongScene=["+GameData.SongScene+"]");
				Debug.Log("Tempo_Make_Delay=["+GameData.Tempo_Make_Delay+"]");
				Debug.Log("Tempo_Move_Speed=["+GameData.Tempo_Move_Speed+"]");
				Debug.Log("AnimaSpeed=["+GameData.AnimaSpeed+"]");
				
				SQL_PlayerInfo.GetSongDataflag=true;
				Debug.Log ("GetSongDataflag = "+SQL_PlayerInfo.GetSongDataflag);
			}//if(line <=50)
			else
			{
				Debug.Log (">>> Read Config.TXT data mismatch ! <<<"+line);
			}//else
		}//else
	}
	
	/*取得SongData(Android)*/
	private void GetSongData_ANDROID()
	{

		
		// Resources.Load takes a path without extension relative to a Resources folder, here
		// SongFile/Song3-2 for song 3 at difficulty 2, and returns null when no such asset exists,
		// as does the cast when it is not a TextAsset.
		var	songAsset = Resources.Load("SongFile/"+filename, typeof(TextAsset)) as TextAsset;
		StringReader textReader = null; 
		
		if (songAsset != null)
			textReader = new StringReader(songAsset.text);		
		
		// A missing resource is only logged; GameData is untouched and the ready flag is not set.
		if (textReader == null)
		{
			Debug.Log ("puzzles.txt not found or not readable");
		}
		else
		{
			//下面就開始讀取選擇文件目錄下的文件的內容了，我們把它讀取出來的東西可以送進陣列或者是其他集合之中
			
			int line=0;
			int AnimaStartLine=0;
			string[] IniData=new string[50]{string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,
											string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,
											string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,
											string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,
											string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,
											string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,
											string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,
											string.Empty};
			
			
			for(line=0 ;line <50;line++)
			{
				//使用ReadLine方法讀取一行的內容，讀取內容放進(IniData[line]) 的陣列中
				IniData[line] = textReader.ReadLine();
				//判斷是否讀完，如輸完了，跳出
				if(IniData[line]==null)
				{break;}
				// Each raw chart line is logged as it is read.
				Debug.Log(IniData[line]);
			}//for(line=0 ;line <50;line++)
			Debug.Log("行數="+line);
			
			if(line <=50)
			{
				/*切割出=號後面的資料*/
				string[] SplitData=IniData[0].Split(new Char [] {'='});
				GameRead.Singer=SplitData[1].Replace("\r",string.Empty);
				
				SplitData=IniData[1].Split(new Char [] {'='});
				GameRead.SongName=SplitData[1].Replace("\r",string.Empty);
				
				SplitData=IniData[2].Split(new Char [] {'='});
				GameRead.Difficult=SplitData[1].Replace("\r",string.Empty);
				
				SplitData=IniData[3].Split(new Char [] {'='});
				GameRead.SongScene=SplitData[1].Replace("\r",string.Empty);
				
				SplitData=IniData[4].Split(new Char [] {'='});
				GameRead.Songtempo=SplitData[1].Replace("\r",string.Empty);
				
				SplitData=IniData[5].Split(new Char [] {'='});
				GameRead.SongSpeed=SplitData[1].Replace("\r",string.Empty);
				
				SplitData=IniData[6].Split(new Char [] {'='});
				GameRead.AnimaSpeed=SplitData[1].Replace("\r",string.Empty);
				
				/*Config.trk 內的音符資料*/
				int j=0;
				// Same note rule as the file-based reader: digits only, up to the line ending in
				// END.
				for(int i=7;i<line;i++)
				{
					if(IniData[i].EndsWith("END"))
					{
						AnimaStartLine=i+1;
						Debug.Log("====break===="+AnimaStartLine);
						break;
					}
					else
					{
						GameRead.SongData=IniData[i];
					}
					
					for(int k=0;k<IniData[i].Length;k++)
					{
						// Digits go into row 0 only; this reader keeps a single note track.
						if(GameRead.SongData[k] >= '0' && GameRead.SongData[k] <= '9')//等於數字就=執行
						{
							GameData.SongData[0,j]=GameRead.SongData[k];
							GameData.SongData[0,j] -= (char)48;
							
							GameData.SongDataMax[0]++;//紀錄音符多少(陣列)
							
							j++;
						}
					}//for(int k=0;k<ini[i].Length;k++)
				}//for(int i=7;i<line;i++)
				
				/*Config.trk 內的動畫資料*/
				j=0;
				// Animation lines run from after END to the last line read.
				for(int i=AnimaStartLine;i<line;i++)
				{
					GameRead.AnimaData=IniData[i];
					
					for(int k=0;k<IniData[i].Length;k++)
					{
						if(GameRead.AnimaData[k] >= '0' && GameRead.AnimaData[k] <= '9')//等於數字就=執行
						{
							GameData.AnimaData[j]=GameRead.AnimaData[k];
							GameData.AnimaData[j] -= (char)48;
							// Each decoded animation value is logged, digits as 0 to 9 and
							// capitals as 10 to 35.
							Debug.Log("==="+GameData.AnimaData[j]);
							j++;
						}
						else if(GameRead.AnimaData[k] >= 'A' && GameRead.AnimaData[k] <= 'Z')//等於字母就=執行
						{
							GameData.AnimaData[j]=GameRead.AnimaData[k];
							GameData.AnimaData[j] -= (char)55;
							Debug.Log("==="+GameData.AnimaData[j]);
							j++;
						}
					}//for(int k=0;k<ini[i].Length;k++)
				}//for(int i=AnimaStartLine;i<line;i++)
				
				GameData.Singer	=	GameRead.Singer;
				GameData.SongName	=	GameRead.SongName;
				GameData.Difficult	=	int.Parse(GameRead.Difficult);
				GameData.SongScene	=	int.Parse(GameRead.SongScene);//場景難度
				// The Resources reader always selects the MainGame scene.
				GameData.SceneName=	"MainGame";//場景名稱
				GameData.Tempo_Make_Delay = (float)60 / float.Parse(GameRead.Songtempo, CultureInfo.InvariantCulture);//拍子生成
				GameData.Tempo_Move_Speed = float.Parse(GameRead.SongSpeed, CultureInfo.InvariantCulture);//歌曲
				GameData.AnimaSpeed	=	float.Parse(GameRead.AnimaSpeed, CultureInfo.InvariantCulture);//動畫
				
				Debug.Log ("===============將資料放到GameData==================");
				Debug.Log("Difficult=["+GameData.Difficult+"]");
				Debug.Log("GameData.SceneName=["+GameData.SceneName+"]");
				Debug.Log("Tempo_Make_Delay=["+GameData.Tempo_Make_Delay+"]");
				Debug.Log("Tempo_Move_Speed=["+GameData.Tempo_Move_Speed+"]");
				Debug.Log("AnimaSpeed=["+GameData.AnimaSpeed+"]");
				
				SQL_PlayerInfo.GetSongDataflag=true;
				Debug.Log ("GetSongDataflag = "+SQL_PlayerInfo.GetSongDataflag);
			}//if(line <=50)
			else
			{
				Debug.Log (">>> Read Config.TXT data mismatch ! <<<"+line);
			}//else
		}//else
	}
}
