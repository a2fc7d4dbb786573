/// <summary>
/// Task identifiers numbered consecutively from 10001 to 10012: eight prefixed Task_All, then four
/// prefixed Task_One.
/// </summary>
public enum Task
{
    Task_All_Bottle = 10001,
    Task_All_Die = 10002,
    Task_All_Jump = 10003,
    Task_All_Dun = 10004,
    Task_All_Key = 10005,
    Task_All_Coins = 10006,
    Task_All_Box = 10007,
    Task_All_Saveme = 10008,

    Task_One_Score = 10009,
    Task_One_Dun = 10010,
    Task_One_Jump = 10011,
    Task_One_Coins = 10012,
}
