/*
 * Shared constants for the game: camera names and depths, persistence key strings, account and
 * gender codes, status codes, scene, game-state and window identifiers, plus global delegate types
 * and static callback hooks. None of it holds behavior. Other classes read these values, so a
 * string or number changed here changes every lookup that uses it. For example, a window's Bundle
 * name must match its WindowType string.
 */
using System;
using UnityEngine;

public static class CameraDef
{
    public const string Camera_Skybox = "Camera_Skybox";
    public const string Camera_Model = "Camera_Model";
    public const string Camera_UI_Inner = "Camera_UI_Inner";
    public const string Camera_Model_Mid = "Camera_Model_Mid";
    public const string Camera_UI = "Camera_UI";
    public const string Camera_OverlayUI = "Camera_OverlayUI";
    /// <summary>
    /// Only Skybox has an explicit value and the rest count up by one, so Model is -4, Model2 -3,
    /// UI_Inner -2, Model_Mid -1, UI 0 and OverlayUI 1.
    /// </summary>
    public enum CameraDepth
    {
        Skybox = -5,
        Model,
        Model2,
        UI_Inner,
        Model_Mid,
        UI,
        OverlayUI
    }
}

//开发者持久化数据的key
public static class DataKeyDef
{
    //签到相关数据key
    public const string kPlayerSignDayFlag = "Player_SignDayFlag";

    //玩家联机数据key
    public const string kPlayerItemDatasFlag = "Player_ItemDatasFlag";

    //模拟联机时的属性强化数据
    public const string kPlayerPropStrengthenDatasFlag = "Player_PropStrengthenDatasFlag";

    //玩家本次闯关结果数据key
    public const string kPlayerResultDataFlag = "Player_ResultDataFlag";

    //玩家角色数据key
    public const string kPlayerPlayerDatasFlag = "Player_PlayerDatasFlag";
    
    //每日任务
    public const string kPlayerTaskDataFlag = "Player_TaskDataFlag";
    /// <summary>
    /// Each key string must stay distinct within this class, because two data sets stored under the
    /// same key would overwrite each other.
    /// </summary>
    public const string kPlayerTaskSubDatasFlag = "Player_TaskSubDatasFlag";

    //关卡数据
    public const string kPlayerDungeonDataFlag = "Player_DungeonDataFlag";
    public const string kPlayerDungeonSubDatasFlag = "Player_DungeonSubDatasFlag";

    //主要数据
    public const string kPlayerMainDataFlag = "Player_MainDataFlag";

    //存储商品购买记录数据key
    public const string kPlayerPurchaseDataFlag = "Player_PurchaseDataFlag";

    //商店购买计数
    public const string kPlayerShopDataFlag = "Player_ShopDataFlag";

    //排行榜数据
    public const string kPlayerRankDataFlag = "Player_RankDataFlag";

    //礼包购买计数
    public const string kPlayerGiftBagDataFlag = "Player_GiftBagDataFlag";

    // 引导数据
    public const string kPlayerGuideDataFlag = "Player_GuideDataFlag";
}

/// <summary>
/// Codes are explicit numbers, so reordering members does not change them; TYPE1 through TYPE10
/// take 11 to 20 in order, so TYPE5 is 15.
/// </summary>
public enum AccountType
{
    ANONYMOUS = 0,
    REGISTERED = 1,

    SINA_WEIBO = 2,
    QQ = 3,
    QQ_WEIBO = 4,
    ND91 = 5,

    // 保留给市场的基类
    TYPE1 = 11,
    TYPE2 = 12,
    TYPE3 = 13,
    TYPE4 = 14,
    TYPE5 = 15,
    TYPE6 = 16,
    TYPE7 = 17,
    TYPE8 = 18,
    TYPE9 = 19,
    TYPE10 = 20,
}


/// <summary>
/// UNKNOW is 0, which is the default value of any Gender field that was never assigned.
/// </summary>
public enum Gender
{
    UNKNOW = 0,
    MALE = 1,
    FEMALE = 2,
}

#region // 过场动画相关
/// <summary>
/// No explicit values are given, so FadeIn is 0 and is also the default, while None is 3.
/// </summary>
public enum FadeStatus
{
    FadeIn,
    FadeWaiting,
    FadeOut,
    None
}
#endregion

//Interrupt是被打断的意思
public enum BuyResult
{
    Success = 0,
    Fail = 1,
    Interrupt = 2,
}

/// <summary>
/// Numbering starts at 101, so the default value 0 of an unset field matches no member.
/// </summary>
public enum ObjectiveTypes
{
    Score = 101,
    PickupItems = 102,
    Fly_distance = 103
}

#region // 各个窗口的展示的状态码
/// <summary>
/// 用于各个窗口的展示
/// 
///主动消息：页面主动通知用户，比如消息提示和奖励获得
///被动消息：由用户驱动，比如商店、任务；或应用驱动，比如升级信息。这部分消息都是页面弹出，由用户通过这个页面的UI操作驱动消息
///强制消息：页面不能LockSceneRoot的消息，强制用户处理，比如挑战错误、PuzzleBuy消息（游戏中Puzzle道具不足提示）、角色死亡提示
/// </summary>
public static class StatusCodeDef
{
    //上榜
    public const int OnRankingTop = 101;
    //最后一名上榜
    public const int OnRanking = 102;
    //未上榜
    public const int NotOnRanking = 103;
    //修改名字成功
    public const int ModifyNameSucceed = 104;
    //修改名字失败
    public const int MOdifyNameFailed = 105;
}
#endregion

#region    // 游戏委托函数
/// <summary>
/// Parameterless callback with no return value, the same shape as System.Action.
/// </summary>
public delegate void FunctionPointer();

/// <summary>
/// With params, callers can pass any number of arguments, which arrive boxed in one object array; a
/// handler must cast each one by its position.
/// </summary>
public delegate void ParameterizedFunctionPointer(params object[] paramiters);

/// <summary>
/// Factory that turns an HttpSession into an HttpDispatch, so callers get a dispatch without naming
/// its concrete type.
/// </summary>
public interface IHttpDispatchFactory
{
    HttpDispatch Create(HttpSession session);
}
#endregion

#region    // 游戏场景状态常量
/// <summary>
/// Lower-case scene names. They differ from the GameStateDef strings, which carry a GameState_
/// prefix, so the two sets are not interchangeable.
/// </summary>
public static class SceneDef
{
    public const string Start = "start";
    public const string Login = "login";
    public const string Main = "main";
    public const string Kupao = "kupao";
    public const string Task = "task";
}
#endregion

#region    // 游戏状态常量
public static class GameStateDef
{
    public const string Login = "GameState_Login";
    public const string Main = "GameState_Main";
    public const string Kupao = "GameState_Kupao";
    public const string Task = "GameState_Task";
}
#endregion

#region    // 游戏窗口常量
public static class WindowDef
{
    public const int DepthOffset = 100;
    public const int LayerOffset = -100;

    public const string AnchorCenter = "GUI/AnchorCenter";

    /// <summary>
    /// Values run from 0 to 10 in declaration order. TipsWindow passes LockPanel + 1, the value 11,
    /// which lies beyond every named member.
    /// </summary>
    public enum LayerType
    {
        Background = 0,
        Menu1 = 1,
        Panel1 = 2,
        Panel2 = 3,
        Panel3 = 4,
        Panel4 = 5,
        Panel5 = 6,
        Full = 7,
        Loading = 8,
        Message1 = 9,
        LockPanel = 10
    }

    /// <summary>
    /// Each string matches the Bundle name its window class returns; for example, Task is
    /// "TaskWindow", which is also what TaskWindow.Bundle returns.
    /// </summary>
    public static class WindowType
    {
        public const string Loading = "LoadingWindow";
        public const string Login = "LoginWindow";
        public const string Main = "MainWindow";
        public const string MainFrameTop = "MainFrameTopWindow";

        public const string SignGift = "SignGiftWindow";
        public const string Task = "TaskWindow";
        public const string MessageBox = "MessageBox";
        public const string Tips = "TipsWindow";
        public const string Reward = "RewardWindow";
        public const string Setting = "SettingWindow";
        public const string Exchange = "ExchangeWindow";
        public const string SetName = "SetNameWindow";
        public const string Purchase = "PurchaseWindow";
        public const string Shop = "ShopWindow";

        public const string SwitchW = "SwitchWindow";
        public const string Character = "CharacterWindow";
        public const string Strengthen = "StrengthenWindow";
        public const string LevelResult = "LevelResultWindow";

        public const string KupaoResult = "KupaoResultWindow";
        public const string Map = "MapWindow";
        public const string Teng = "TengWindow";
        public const string KupaoShop = "KupaoShopWindow";

        public const string HUD = "HUDWindow";
        public const string Born = "BornWindow";

        public const string FragmentExchange = "FragmentExchangeWindow";
        //以下是新增加的窗口类型
        public const string StarReward = "StarRewardWindow";

        public const string GiftBag = "GiftBagWindow";

        public const string Rank = "RankWindow";

        public const string Guide = "GuideWindow";
        public const string Levelup = "LevelupWindow";
    }
}
#endregion

#region // gameAction回调委托
/// <summary>
/// Static multicast delegates used as a global event hub. Each stays null until a handler is added
/// with +=, so an invoker must check for null first. A handler left subscribed keeps its target
/// object reachable for as long as it stays attached.
/// </summary>
public static class GameAction
{

    public static Action<int, int> itemChangeAction; //道具changed（id，num）
    public static Action<int, int> playerChangeAction; //角色changed（id，level）
    public static Action<int> switchPlayerAction; //切换角色（pid）
    public static Action dungeonChangeAction; // 副本有所改变
    public static Action<int, int> tiliChangeAction; //体力值changed（new,old）
    public static Action scoringMultipleChangeAction; //积分倍数changed
    public static Action taskChangeAction; // 任务状态有改变
    public static Action taskComputeAction; // 任务完成量计算
}
#endregion

#region // 协议相关
/// <summary>
/// Success is 1 and failure 0 here, the reverse of BuyResult, where Success is 0.
/// </summary>
public static class StatusCodeNS
{
    public const int Return_Succ = 1;
    public const int Return_Failed = 0;
}
#endregion
