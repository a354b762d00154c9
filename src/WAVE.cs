// SEファイルの情報
// このファイルは自動生成です

/// <summary>
///  SEファイルの情報
/// </summary>
public enum WAVE
{
   /// <summary> サンプル：小さい円を倒す(NEW)  </summary>
   SE_B_SmallRed = 0,
   /// <summary> サンプル：小さい三角を倒す(NEW)  </summary>
   SE_B_SmallBlue = 1,
   /// <summary> サンプル：大きい円を倒す（大ボス）  </summary>
   SE_B_BigRed = 2,
   /// <summary> サンプル：大きい三角を倒す（大ボス）  </summary>
   SE_B_BigBlue = 3,
   /// <summary> サンプル：1ゲージルーレット時  </summary>
   SE_B_1 = 4,
   /// <summary> サンプル：2ゲージルーレット時  </summary>
   SE_B_2 = 5,
   /// <summary> サンプル：3ゲージルーレット時  </summary>
   SE_B_3 = 6,
   /// <summary> サンプル：4ゲージルーレット時  </summary>
   SE_B_4 = 7,
   /// <summary> サンプル：小さい円を倒す  </summary>
   SE_G_Happy2 = 8,
   /// <summary> サンプル：小さい三角を倒す  </summary>
   SE_G_Happy5 = 9,
   /// <summary> サンプル：自分が倒される  </summary>
   SE_G_UnHappy1 = 10,
   /// <summary> サンプル：サブボタン音  </summary>
   SE_B_Cancel = 11,
   /// <summary> サンプル：ボタンを押した  </summary>
   SE_B_Player1 = 12,
   /// <summary> サンプル：いいアイテムをもらった  </summary>
   SE_B_Player2 = 13,
   /// <summary> サンプル：エクセレント  </summary>
   SE_B_Player3 = 14,
   /// <summary> サンプル：本編中に電話着信  </summary>
   SE_M_Enter = 15,
   /// <summary> サンプル：叩きすぎてビクンビクン  </summary>
   SE_M_Error = 16,
   /// <summary> サンプル：ガードに捕まった音  </summary>
   SE_M_Leave = 17,
   SE_M_MenuSelect = 18,
   SE_M_Return = 19,
   /// <summary> サンプル：お金を拾う  </summary>
   SE_R_Money = 20,
   Max = 21,
};
