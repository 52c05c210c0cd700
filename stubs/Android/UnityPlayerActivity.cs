// Stand-in for the Android side reached through Unity's Java bridge (UnityEngine.AndroidJava*).
// The activity and its billing SDK: a purchase is answered unpaid, with PurchaseFail sent to the
// GameObject "PluginResponse" on a later frame, as UnitySendMessage would. Only a test may set
// answerPaid, which makes it answer PurchaseSuc("<purchase id>#<order id>") instead.
namespace UnityEngine
{
    public class UnityPlayerActivity : AndroidJavaObject
    {
        internal static readonly UnityPlayerActivity Current = new UnityPlayerActivity();

        public static bool answerPaid;
        private static int orderCount;

        public override void Call(string methodName, params object[] args)
        {
            switch (methodName)
            {
                case "GetChannelId":
                    Debug.Log("Android: channel id 2");
                    break;
                case "ExitGame":
                    Application.Quit();
                    break;
                case "ShowGameCenter":
                    Debug.Log("Android: game center");
                    break;
                default:
                    base.Call(methodName, args);
                    break;
            }
        }

        // onPurchase(app_product_id, price, name, desc, purchase id)
        public override void CallStatic(string methodName, params object[] args)
        {
            if (methodName != "onPurchase")
            {
                base.CallStatic(methodName, args);
                return;
            }
            Debug.Log("Android: purchase " + args[2] + " (" + args[0] + ")");
            string purchaseId = args[4].ToString();
            bool paid = answerPaid;
            int order = ++orderCount;
            EngineLoop.Post(delegate
            {
                GameObject receiver = GameObject.Find("PluginResponse");
                if (receiver == null)
                    return;
                if (paid)
                    receiver.SendMessage("PurchaseSuc", purchaseId + "#" + order);
                else
                    receiver.SendMessage("PurchaseFail", "unpaid");
            });
        }
    }
}
