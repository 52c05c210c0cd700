using UnityEngine;

/// <summary>
/// Bridge to the Android activity and to Umeng analytics. Instance is the last awakened object, and
/// it is null after that object is destroyed.
/// </summary>
public class PluginRequest : MonoBehaviour
{
    // 数据统计模块
    /// <summary>
    /// 首先实例化
    /// </summary>
    private static PluginRequest _instance;
    public static PluginRequest Instance
    {
        get
        {
            return _instance;
        }
    }
	// Use this for initialization
	void Awake ()
	{
        _instance = this;
        // 以下为初始化并设置参数,调试模式为true,渠道id为 2,
        // 【注：在调试模式下， Umeng SDK会有日志输出，请开发者在发布应用时，一定要关闭调试模式。】
        Umeng.Analytics.SetLogEnabled(true);
        // The channel id is passed as the string "2".
        Umeng.Analytics.StartWithAppKeyAndChannelId("YOUR_UMENG_APP_KEY", 2.ToString());

        // 测试获取渠道id的方法是否存在。
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            // Every native call takes fresh references to UnityPlayer and currentActivity, and the
            // using blocks release them afterwards.
            using (AndroidJavaObject activity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                activity.Call("GetChannelId");
            }
        }

	}

    void OnDestroy()
    {
        // Clearing the static reference makes Instance null once this object is gone.
        _instance = null;
        Logger.Debug("haha OnDestory");
    }

	/// <summary>
	/// 支付.
	/// </summary>
	/// <param name="m_cpd">M cpd.</param>
	public void Purchase(ConfigPurchaseData m_cpd, string orderId = "")
	{
        // The busy window stays open until PluginResponse closes it on a purchase result.
        BusyWindow.Instance.Open();
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject activity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				// The argument order and types must match the onPurchase method on the Java side:
				// product id, price, name, desc, id.
				activity.CallStatic("onPurchase", m_cpd.app_product_id, m_cpd.price, m_cpd.name, m_cpd.desc, m_cpd.id);
			}
		}
	}

	/// <summary>
	/// 退出游戏.
	/// </summary>
	public void ExitGame()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject activity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				activity.Call("ExitGame");
			}
		}
	}

    /// <summary>
    /// 游戏盒子
    /// </summary>
    public void ShowMoreGame()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject activity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                activity.Call("ShowGameCenter");
            }
        }
    }

    ///
    /// SDK数据统计接口调用
    /// <summary>
    /// 统计玩家购买道具和服务
    /// </summary>
    /// <param name="item">道具名称</param>
    /// <param name="amount">购买道具数量</param>
    /// <param name="price">道具单价</param>
    public void Buy(string item, int amount, double price)
    {
        Umeng.GA.Buy(item, amount, price);
    }


    ///<summary>
    ///玩家使用现实货币购买虚拟币。
    ///</summary>
    ///<param name="cash">现实货币数量</param>
    ///<param name="coin">虚拟币数量</param>
    public void PayCoin(double cash, double coin)
    {
        // Every coin payment is reported with the fixed source PaySource.电信.
        Umeng.GA.Pay(cash, Umeng.GA.PaySource.电信, coin);
    }

    ///<summary>
    ///玩家使用现实货币购买道具
    ///</summary>
    ///<param name="cash">现实货币数量</param>
    ///<param name="item">道具编号</param>
    ///<param name="amount">购买数量</param>
    ///<param name="price">道具单价</param>
	public void Pay(double cash, string item, int amount, double price)
	{
		// Item payments also use the fixed source PaySource.电信.
		Umeng.GA.Pay(cash, Umeng.GA.PaySource.电信, item, amount, price);
	}

    ///<summary>
    ///统计玩家玩家领取到的虚拟道具信息
    ///</summary>
    /// <param name="item">领取道具名称</param>
    /// <param name="amount">领取道具数量</param>
    /// <param name="price">领取道具单价</param>
    public void Use(string item, int amount, double price)
    {
        Umeng.GA.Use(item, amount, price);
    }
    ///<summary>
    ///游戏关卡统计
    ///</summary>
    /// <param name="level">关卡名称</param>
    public void StartLevel(string level)
    {
        Umeng.GA.StartLevel(level);
    }
    public void FinishLevel(string level)
    {
        Umeng.GA.FinishLevel(level);
    }
    public void FailLevel(string level)
    {
        Umeng.GA.FailLevel(level);
    }
    /// <summary>
    /// 统计运营活动的虚拟币奖励, 参数含义同虚拟币奖励接口
    /// </summary>
    /// <param name="item">道具ID</param>
    /// <param name="amount">赠送数量</param>
    /// <param name="price">虚拟币价格</param>
    public void Bonus(string item, int amount, double price)
    {
        // Both Bonus overloads report the fixed source BonusSource.玩家赠送.
        Umeng.GA.Bonus(item, amount, price, Umeng.GA.BonusSource.玩家赠送);
    }

    /// <summary>
    /// 统计运营活动的虚拟币奖励, 参数含义如下
    /// </summary>
    /// <param name="coin">获取的虚拟币数量coin</param>
    public void Bonus(double coin)
    {
        Umeng.GA.Bonus(coin, Umeng.GA.BonusSource.玩家赠送);
    }
}
