/*
 * Loads every clip in the Resources folder "Sound" into a table indexed by WAVE value, then plays
 * those clips on a source: a throwaway object that destroys itself, a source the caller passes in,
 * or a stored source. Music is handled apart: LoadMuisc loads one clip from an asset bundle in
 * StreamingAssets, caching the bundle in SQL_PlayerInfo, and PlayMusicByAudioSource plays that
 * clip. Awake must run before any play call, because it fills the clip table and finds the
 * sources. LoadMuisc must be called before music playback, or no clip has been loaded.
 */
using UnityEngine;

public class Sound : MonoBehaviour {

    /****************** 公用属性 ******************/
    
    //音频剪辑
    public AudioClip[] wave;

    //背景音乐，挂在摄像机下，关卡场景的话就挂在GameRoot下
    AudioSource AudioBG;

    //资源文件地址
    string RES_PATH_SOUND_COMMON = "Sound";
	
	/// <summary>
	/// Set only by LoadMuisc; every music call plays whichever clip was loaded last.
	/// </summary>
	AudioClip MusicAudioClip;
	
	
    //数组保存游戏中可能播放的语音剪辑，播放时直接调用
    AudioClip[] allAudioClip = new AudioClip[21];
    
    //语音输出器
    AudioSource[] allAudioSource = new AudioSource[1];
    
    /// <summary>
    /// Assigned in Awake to the same component as allAudioSource[0], so music and voice share one
    /// output.
    /// </summary>
    AudioSource MusicAudioSource;
    
    AudioClip[] AllAudioClip
    {
        get { return allAudioClip; }
    }

    AudioSource[] AllAudioSource
    {
        get { return allAudioSource; }
    }
    /****************** 公用属性结束 ******************/

    void Awake()
    {
        AudioBG = GetComponent<AudioSource>();
        LoadSound( RES_PATH_SOUND_COMMON );

        //从Sound对象的第一个语音输出器赋值为流程语音
        allAudioSource[0] = GameObject.Find( "VoiceProcess" ).GetComponent<AudioSource>();
		
		// Second lookup of the same object, so both fields hold one AudioSource.
		MusicAudioSource = GameObject.Find( "VoiceProcess" ).GetComponent<AudioSource>();
    }

    // Use this for initialization
    void Start()
    {
        
    }

    /// <summary>
    /// 将路径下的所有语音剪辑读取到本类
    /// </summary>
    void LoadSound( string path )
    {
        //以AudioClip[]形式读取path下所有的音频文件
        AudioClip[] acs = Resources.LoadAll<AudioClip>( path );
        // Name matching is case-sensitive, and clips whose names are not WAVE members are skipped;
        // a clip with a repeated name overwrites the earlier one in its slot.
        for ( int j = 0; j < acs.Length; j++ )
        {
            //检查枚举定义的音频名有无该音频
            if ( System.Enum.IsDefined( typeof( WAVE ), acs[j].name ) )
            {
                //将音频名转换为枚举
                WAVE sourceI = (WAVE)System.Enum.Parse(
                    typeof( WAVE ), acs[j].name );
                //赋值音频剪切
                allAudioClip[( int )sourceI] = acs[j];
            }
        }
    }
	
	/// <summary>
	/// waveNo is 1-based: waveNo 3 uses bundle slot 2 and loads both the file and the asset named
	/// "M_Music03". A bundle is loaded once and reused on later calls.
	/// </summary>
	public void LoadMuisc(int waveNo)
	{
		if (SQL_PlayerInfo.GetInstance().FuFuAssetBundle[waveNo-1] == null)
		{
			SQL_PlayerInfo.GetInstance().FuFuAssetBundle[waveNo-1] = AssetBundle.LoadFromFile(Application.streamingAssetsPath + "/M_Music0" + waveNo);
		}
		MusicAudioClip =  SQL_PlayerInfo.GetInstance().FuFuAssetBundle[waveNo-1].LoadAsset("M_Music0"+waveNo) as AudioClip;
	}

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// 直接播放声音，产生声音的事件专注于发出声音，而不要去理其它工作
    /// 例如士兵自动开火时直接调用这个接口播放就行了，不需要作其它
    /// 调用时需要传入：WAVE类型 waveNum（所有枚举里定义的音频类型）
    /// 音频的音量大小volume，音频的延迟播放时间delay
    /// </summary>
    public void PlaySound( WAVE waveNum, float volume = 1.0f, float delay = 0 )
    {
        // The clip is looked up by enum value, the same index that LoadSound used to store it.
        int k = ( int )waveNum;
        GameObject TempPlayObj = new GameObject( "Once Audio" );
        TempPlayObj.transform.position = new Vector3( 0, 0, 0 );
        TempPlayObj.AddComponent<AudioSource>();
        AudioSource TempAU1 = TempPlayObj.GetComponent<AudioSource>();
        PlayWaveByAudioSource( TempAU1, waveNum, false, volume, delay );
        // Destruction waits for the delay plus the clip's length, so a 0.5 s delay with a 2 s clip
        // removes the object after 2.5 s.
        Destroy( TempPlayObj, delay + allAudioClip[k].length );
        
    }

    /// <summary>
    /// 使用具体的输出器播放音频
    /// 传入分配的输出器AUDIO_SOURCE_LIST allAudioSourceNo
    /// 播放音频类型WAVE waveNo（所有枚举里定义的音频类型）
    /// 制定是否循环播放音频 loop
    /// 音频的音量大小volume，音频的延迟播放时间delay
    /// </summary>
    public void PlayWaveByAudioSource(
        AUDIO_SOURCE_LIST allAudioSourceNo,
        WAVE waveNo,
        bool loop = false,
        float volume = 1.0f,
        float delay = 0 )
    {
        int k = ( int )waveNo;
        // j indexes allAudioSource, which has a single slot filled in Awake, so only value 0
        // reaches a source.
        int j = ( int )allAudioSourceNo;
        //激活使用的播放器
        allAudioSource[j].enabled = true;
        allAudioSource[j].clip = allAudioClip[k];
        allAudioSource[j].loop = loop;
        allAudioSource[j].volume = volume;
        allAudioSource[j].PlayDelayed( delay ); 
    }
	
	 public void PlayMusicByAudioSource(
        AUDIO_SOURCE_LIST allAudioSourceNo,
        MUSIC waveNo,
        bool loop = false,
        float volume = 1.0f,
        float delay = 0 )
    {
        int k = ( int )waveNo;
		Debug.Log("播放音樂="+MusicAudioClip);
        //激活使用的播放器
        MusicAudioSource.enabled = true;
        // Plays the clip from the most recent LoadMuisc call.
        MusicAudioSource.clip = MusicAudioClip;
        MusicAudioSource.loop = loop;
        MusicAudioSource.volume = volume;
        MusicAudioSource.PlayDelayed( delay ); 
    }


    /// <summary>
    /// 播放一次性语言
    /// 可能的情况，语音和背景音乐需要同时播放，但播放时必须使用不同的输出器
    /// 使用这个就可以独立播放不冲突
    /// 使用这个传入的是AudioSource输出器，将那个输出器作为参数带入
    /// </summary>
    public void PlayWaveByAudioSource( AudioSource audioSource, WAVE waveNo, bool loop = false, float volume = 1.0f, float delay = 0 )
    {
        // The caller owns the source; this method only sets the clip, loop and volume, then starts
        // it.
        int k = ( int )waveNo;
        //激活使用的播放器
        audioSource.enabled = true;
        audioSource.clip = allAudioClip[k];
        audioSource.loop = loop;
        audioSource.volume = volume;
        audioSource.PlayDelayed( delay );
    }

    /// <summary>
    /// BGM音乐控制的特殊处理，方便统一操作
    /// 更换掉当前播放的音频，播放新音频
    /// 使用特制的背景音乐输出器
    /// 背景音乐输出用独立音频播放器
    /// 播放时候调用播放器则可
    /// </summary>
    public void ChangeBGMusic( MUSIC waveNum, bool loop = false, float volume = 1.0f )
    {
        //调用播放器
        PlayMusicByAudioSource( AUDIO_SOURCE_LIST.BackGround, waveNum, loop, volume );
        
    }

    public bool IsPlaying()
    {
		 // Reports the shared VoiceProcess source, so it is also true while a voice clip plays
		 // there.
		 return MusicAudioSource.isPlaying;
    }
}
