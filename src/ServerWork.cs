/*
 * Holds one shared set of lobby and server settings: connection address, player and desk limits,
 * money tables, fight schedule, desk-borrowing and free-bonus values. GetInstance creates it on
 * the first call and returns the same object after that. All fields are public and mutable, so
 * code that fills or reads them works directly on this instance.
 */
using UnityEngine;

public class ServerWork
{
    private static ServerWork instance;

    //-----SET
    public int RepGameNo; //Rep2 Or Rep5 Or...
    public int GameID;
    public int AreaNo;
    public int ChannelNo; //Lobby_channelno
    public int LobbyNo;
    public string LobbyName;
    public string IP;
    /// <summary>
    /// ushort covers exactly 0 to 65535, the range of a TCP or UDP port number.
    /// </summary>
    public ushort Port;

    //---------
    public int Now_Player;
    public int Com_Player;
    public int Max_Player;
    public int Max_Desk;
    /// <summary>
    /// Nothing here enforces that only the listed codes 0 to 4 are stored.
    /// </summary>
    public int Status; //0.SETUP 1.NORMAL 2.CLOSED 3.HIDE 4.STOP
    public int TableJoinWay; //0.PlayerJoinThisDesk 1..ServerAssign
    /// <summary>
    /// RoundSelItem has 8 slots and SecondSelItem 12. RoundSelNum and SecondSelNum are separate
    /// fields, and nothing ties them to these lengths.
    /// </summary>
    public int[] RoundSelItem = new int[8];
    public int[] SecondSelItem = new int[12];
    /// <summary>
    /// sbyte fields hold only -128 to 127.
    /// </summary>
    public sbyte RoleDressSystemFlag;
    public int SystemTakePercent;
    public sbyte Lobby_BingoTakePercent;
    public int RoundSelNum;
    public int SecondSelNum;
    public int MoneySelNum;
    public int OutGamePunishRate;
    public int OutGamePunishOnRule;
    public double IntoMoney_Min;
    public double IntoMoney_Max;
    public int LevelAskMin;
    public int LevelAskMax;
    /// <summary>
    /// GameMoney and BaseMoney have 5 slots, Game7Money 9, and JoinBase, KeepBase and
    /// OutGamePunishBase 4 each.
    /// </summary>
    public int[] GameMoney = new int[5];
    public int[] BaseMoney = new int[5];
    public int[] Game7Money = new int[9];
    public int[] JoinBase = new int[4];
    public int[] KeepBase = new int[4];
    public int[] OutGamePunishBase = new int[4];
    public int SpecialLobbyFlag;
    public int JoinPlayingDeskMode;
    public double FightModeMoney;
    public int LimitSameIP;
    /// <summary>
    /// 24 slots, indexes 0 to 23.
    /// </summary>
    public double[] HourMoney = new double[24];
    public int LoserBonusInfo; //負者為王旗標
    public int HearPaiSeeChess; //玩家自己的牌看的到..其他人看不到
    public int Big2Swap3Card;   //替換3P
    public int LotoFlag; //每日樂透
    public int ActiveBonusNo; //活動獎金系列
    public int FallMoneyFlag;  //如果掛掉，醒來身上是#吧
    public int FallMoneyType;
    public double FallMoneyMax;
    //--VIP-----
    public int NickFlag;
    public int VIP_Only;  //static + VIP
    public int Recognize_Only; //static + 企業認證
    public int Family_Only; //static + 家族
    public bool TradeLast30DayLimit;
    public int TradeThisLimit;
    public int TradeLastLimit;
    public int TradeMoneyLimit;
    //----Fight----
    public int FightMonth;
    public int FightDay;
    public int FightJoinTime;
    public int FightStartHour;
    public int FightStartMin;
    public int FightEndHour;
    public int FightEndMin;
    public int FightPlayerMin;
    public int FightPriceWay;
    public int FightGainWay;
    public int FightGainMoney;
    public string FightGainTitle;
    //----Fight---- End
    public int TotalJoinPlayerNum;
    public int CountGameTimeFlag;
    public int BonusCountFlag;
    //------
    public double BorrowDeskMoney;
    public int BorrowDeskMin;
    public double BorrowDeskPay;
    public int BorrowDeskPayHourMax;
    public int BorrowDeskPayControl;
    public int BorrowDeskControl;
    //-----
    public int FruitBetSel;
    //-----
    public int Mission_FullWin; 	// 任務-全贏
    public int Mission_Online_Days;	// 任務-連上線
    public short MachangTAINum;     //FRUIT共用調整獎勵(1.新與2.新)
    //--------
    public int MiniGameTicket_Cost; //小遊戲門票成本
    public int GameLobbyNum;
    //-------其他
    public short TotalPropsDataNum;
    public int FreeAddUnderMoney;       //免費加碼基值
    public int FreeAddDiaryTotal;
    public int FreeAddEachTime;
    public int FreeAddNeedSupportVal;

    //防詐騙(老虎機中大獎的多少%)
    public int SupportVal_To_GamePoint;// !PerSupportVal可兌換多少Game點數

    /// <summary>
    /// The first call creates the object with every field at its default: zero, null, or the zeroed
    /// arrays above. Later calls return that object.
    /// </summary>
    public static ServerWork GetInstance()
    {

        if (instance == null)
        {
            instance = new ServerWork();
        }
        return instance;
    }
}
