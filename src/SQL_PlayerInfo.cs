/*
 * Holds one process-wide set of player data: account and login details, money, level and ranking
 * values, mission, badge and dress status, and mini-game counters. GetInstance creates the object
 * on its first call and returns the same one afterwards. Every field is public and mutable, so any
 * code holding the instance reads and writes it directly, and nothing here checks the values
 * stored. Array sizes come from MAXROLE_NUM, fixed literals and SocketDefine constants, and a few
 * fields start with non-zero defaults.
 */
using UnityEngine;


public class SQL_PlayerInfo
{
    /// <summary>
    /// Constants are compiled into the code that reads them, so a change to sub_version or
    /// GameVersion reaches other assemblies only after they are rebuilt.
    /// </summary>
    public const int sub_version = 3;
    public const string GameVersion = "v1.0.7";
    /// <summary>
    /// Sets the length of LV_Role, RoleLV_IsOpen and RoleTickets, so a role index for them must be
    /// 0 to 5.
    /// </summary>
    public const int MAXROLE_NUM = 6;
    const int MAXWAPONS = 3;

    private static SQL_PlayerInfo instance;

    public bool IsNewUserFlag;
    public bool GetSongDataflag;
    public bool GetReslutDataFlag;
    public bool GetRankDataFlag;
    public bool MessageBoxWorkFlag;

    public int TestUserNo;  //測試                            
    public int ID_Lobby;    //GameData.Json
    public int ID_Game;     //GameData.Json
    public int ID_Link;
    public int SN;          //GameData.Json
    public string NickName; //[可改]      //GameData.Json
    public string title;
    public string UserID;   //SelectPanel.cs
    public string Password; //帳密
    public int TotalScore; //分數       //沒用
    public int LocalScore;
    public int RankNo;   //排行       //GameData.Json
    public int LevelScore;           //(new)
    public int LevelTime;           //(new)
    public int LevelHurtMax;     //(lv)屬性
    public int LevelMap;       //(lv)屬性
    public int RoleMaxLife;
    public int AngerValueBase;
    public int TopLV ;
    public bool isOpenDM;
    public int LastChangeVoteTime;
    public int likePage;
    public int giveFBGift;
    public int FBGift;
    public bool isBeforGiveFBGift;
    
    //點FB讚permission
    public bool isASKFBLikeFlag;


    public int GameMode;    //Game Mode
    /// <summary>
    /// 30 slots, indexes 0 to 29, the same count as FuFuAssetBundle.
    /// </summary>
    public int[] Player_PaySong = new int[30];// = [曲0]={0,0,0,0}

    public int PlayerMusicNum;
    public int Select_SongNum;
    /// <summary>
    /// Starts at 1507 rather than 0, so code reading it before anything is selected gets that
    /// value.
    /// </summary>
    public float Select_SongPos = 1507; //原點
    public UnityEngine.AssetBundle[] FuFuAssetBundle = new UnityEngine.AssetBundle[30];

    /// <summary>
    /// A struct, so assigning a WEAPON or reading one from an array gives a copy; changes to that
    /// copy do not reach the stored value.
    /// </summary>
    public struct WEAPON
    {
        public string Name;     //武器名
        public int ID;          //武器ID
        public int Attack;      //攻擊力
        public int Gold;        //金錢
        public int Silver;      //銀錢
        public int UseItemNumber; //使用次數
        public int UseItemTime;   //使用時間
        public int MaxItemNumber; //最大使用次數
        public int MaxItemTime;   //最大使用時間
        public int UseItemFree;     //是否可使用
        public int Lock_Status;     //[-]鎖住、[0]默認、[+]解鎖
    }

    //排行USER
    public int UserRank;
    public int UserTotalScore;
    public int UserSN;
    public string Top1Player;
    public int Top1TotalScore;     
    public int RankPackageCount;
    /// <summary>
    /// RankNumber, RankSN, RankLV, RankTotalScore and RankPlayer all have 5 slots, so any index
    /// into them must stay within 0 to 4.
    /// </summary>
    public int[] RankNumber = new int[5];
    public int[] RankSN = new int[5];
    public int[] RankLV = new int[5];
    public int[] RankTotalScore = new int[5];
    public string[] RankPlayer = new string[5];

    public int User_Status;     //0=visitor
    public int Role_No;         //角色系列 0～8
    public int Dress_No;        //服裝系列 0～2
    public int Back_No;         //角色物件
    public int Chai_No;         //Chai幣系列   
    public double G_money;       //背包買東西用的金額
    public double money;         //右上角主畫面顯示用的點數

    public double Client_money; //從manager上傳來韌體客戶端暫時為0

    //---------------
    public long moneyWinTotal;  //[無用]此值有修改卻沒用到的代碼[WinTotalMoney:贏的點數總計]

    public int BonusPoint;
    public int Recognize;       //認證

    public int Sex;             //性別
    public int Birthday_Year; 	//生日
    public int Birthday_Month;
    public int Birthday_Day;
    public int ConstellationNo;

    public int Blood_Type;     //血型
    public int FamilyNo;       //家族
    public int Fans_Club_No;   //後援會
    public int Fans_Club_Job;
    public int Fans_Support_Val;
    public int JoinFansYear;     //加入日期
    public int JoinFansMonth; 
    public int JoinFansDay;
    public int JoinMissionNow;
    public int JoinMissionYear;
    public int JoinMissionMonth;
    public int JoinMissionDay;
    public int CompleteMissionTime;
    public int GetMissionYear;
    public int GetMissionMonth;
    public int GetMissionDay;

    public int MSN_Status;       //welcome.cs GetFriendList.cs

    //--------vip 軟體等級計算檔--------

    //影響 Rank
    public int Rank_WinLoseMoney;      //TOTAL:輸贏點數
    public int Rank_WinTime;           //TOTAL:贏的局數
    public int Rank_WinRate;           //TOTAL:[輸贏點數]比率
    public int Rank_Exp;               //TOTAL:經驗值
    //--自行計算
    public int RankPercent_WinTime;    //前面是具體值,書面顯示是%[遠大於1]
    public int Rank_WinRateInLevel;    //此值有修改卻沒用到的代碼,[warning]改檔

    public int VIP_Level;            //鉅 (廳等) 
    public int ServerJudge_Level;     //平 (自動分配) 台幣廳(地主,平民?)   等.... 時段廳 vip廳 無VIP廳
    public int Stage_Level;           //群 (自選)[warning]改檔群廳等,錢等

    //所有廳的屬性(共用)
    public int Level;                 //等級
    /// <summary>
    /// sbyte holds only -128 to 127.
    /// </summary>
    public sbyte GradeChange;    // LvUp or Down
    public int Exp;                   //經驗

    //--------vip over 軟體等級計算檔--------

    public int OnLineTime;           //上線時間(實際) [單位:秒]
    public int Game_Play;       //玩過次數
    public int Game_Win;        //TOTAL:贏的局數
    public int Game_Lose;       //輸了幾數
    public int Game_Peace;
    /// <summary>
    /// Seven slots, indexes 0 to 6.
    /// </summary>
    public int[] Game_Special = new int[7];  //特殊功能 

    public int Game_Win_Keep;      //DataBase: serversetup  [獨贏獎勵-不確定]

    public int LastConsumeYear;//最後登入年月日	
    public int LastConsumeMonth;
    public int LastConsumeDay;

    public int TradeMoney;     //總額
    public int TradeMoneyThis; //本月
    public int TradeMoneyLast; //上月

    public int Count_RoleWinTime;       //[extend] TOTAL:贏的局數/FUTURE:贏的次數
    public int RoleBagdeNo; //[remove]

    //---------------
    public sbyte own_max;

    //---------贏霸王  
    public int Count_WinBonus;       //獨贏獎勵

    public int FightStatus;          //決勝勝利名義

    //---------免費加碼
    public int FreeAddMoney_This; //本次%
    public int FreeAddMoney_Total;//存有財產

    //---------自動回收
    public int CollectUTime;//間隔

    public double CollectUMoney;//獎勵

    //---------借牌桌
    public int BorrowDeskChannel;
    public int BorrowDeskLobbyNo;
    public int BorrowDeskNo;
    public string BrooowDeskPassword;

    //---------小遊戲
    public int BankRupt_Count;
    public int Cigareet_Count;
    public short Cigarette_Count;
    public short XmasBonusFlag;
    public int Cupid_Arrow_Num;
    public int Cupid_Arrow_Hit;
    public int Message_Wait_Read;
    
    public int InLobbyMinute;
    public int MiniGame_Ticket;  //小遊戲票//新.聖誕節要開1-6的紅包
    public int XmaxBonusFlag;             //小遊戲票//新.聖誕節要開1-6的紅包

    //---------------

    public int HuWhat_Level;            //是什麼啊
    public int HuWhat_Time;
    public int Russian_EraseBlock ;    //踩地雷
    public int Russian_GameTime;
    public int FindSame_Level;         //配對
    public int FindSame_Time;
    public int PokePokeFun_Time;      //戳好朋友
    public int PokePokeFun_WinTime;
    public long PokePokeFun_WinTotal;
    public int PokePokeFun_BingoTime;
    public int LiGuLiGu_Level;          //轉啊轉
    public int LiGuLiGu_Time;
    public int BestTrow_Level;          //金牌賓果
    public int BestTrow_Time;
    public int WhereIsFa_Level;         //在哪裡
    public int WhereIsFa_Time;

    //---------------gamedisplayer base mode
    public bool AI_Computer;
    public bool AI_Computer_User;

    //---------Remote Control
    public int RemoteCode;

    //---------玩家頭像
    public string PlayerPhotoUrl;

    //---------福區週年慶
    public double AvatarMoney;
    public double AvatarMoneyLoseAble;

    //---------
    public bool isCanGameStartFlag;
    public bool isSettleMentFlag;
    public bool isGoRankFlag;
    //--------

    public int[] LV_Role = new int[MAXROLE_NUM];
    public int[] RoleLV_IsOpen = new int[MAXROLE_NUM];
    public int[] RoleTickets = new int[MAXROLE_NUM];
    /// <summary>
    /// Starts at 3 rather than zero.
    /// </summary>
    public int UserTickets = 3; //number of role selects allowed

    /// <summary>
    /// Both Facebook names start as a single space, not empty, so string.IsNullOrEmpty is false for
    /// them before login data is written.
    /// </summary>
    public string Facebook_UserID = " ";
    public string Facebook_UserName = " ";

    public int LoginFunction = -1; //-1=visitor 0=web facebook 1=app facebook 2=app web
    //---------
    public int[] BadgeNum = new int[SocketDefine.BADGE_MAX];
    //---------
    //FacebookBadge DayMission
    public int[,] RoleDressStatus = new int[SocketDefine.ROLE_MAX,SocketDefine.DRESS_MAX];
    /// <summary>
    /// S_money starts at 1000, while money and G_money start at 0.
    /// </summary>
    public double S_money = 1000;
    public bool isWin; //目前的累積數 是win錢

    public bool isNew;
    public bool isBuySuccess;
    public bool isGetRoleTickets;
    /// <summary>
    /// MissionStatus and MissionFinishTime share the MISSION_MAX length, so one index can address
    /// both.
    /// </summary>
    public int[] MissionStatus = new int[SocketDefine.MISSION_MAX];
    public int[] MissionFinishTime = new int[SocketDefine.MISSION_MAX];
    /// <summary>
    /// Four entries, indexes 0 to 3.
    /// </summary>
    public int[] Day_Mission = new int[4];
    public bool isLoadUseFlag;

    public int GiftGold;
    public int GiftSilver;

    /// <summary>
    /// Starts as string.Empty rather than null, so string methods can be called on it before it is
    /// set.
    /// </summary>
    public string VoteActivityTime = string.Empty;

    /// <summary>
    /// Returns the one shared instance, creating it on the first call. Fields keep whatever earlier
    /// callers wrote, since nothing here resets them.
    /// </summary>
    public static SQL_PlayerInfo GetInstance()
    {

        if (instance == null)
        {
            instance = new SQL_PlayerInfo();
        }
        return instance;
    }

}
