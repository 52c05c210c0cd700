// Stand-in for the Umeng analytics SDK: there is no analytics service here, so each event is logged.
namespace Umeng
{
    public static class GA
    {
        public enum PaySource
        {
            电信 = 1
        }

        public enum BonusSource
        {
            玩家赠送 = 1
        }

        public static void Buy(string item, int amount, double price)
        {
            Log("Buy", item, amount, price);
        }

        public static void Pay(double cash, PaySource source, double coin)
        {
            Log("Pay", cash, source, coin);
        }

        public static void Pay(double cash, PaySource source, string item, int amount, double price)
        {
            Log("Pay", cash, source, item, amount, price);
        }

        public static void Use(string item, int amount, double price)
        {
            Log("Use", item, amount, price);
        }

        public static void StartLevel(string level)
        {
            Log("StartLevel", level);
        }

        public static void FinishLevel(string level)
        {
            Log("FinishLevel", level);
        }

        public static void FailLevel(string level)
        {
            Log("FailLevel", level);
        }

        public static void Bonus(double coin, BonusSource source)
        {
            Log("Bonus", coin, source);
        }

        public static void Bonus(string item, int amount, double price, BonusSource source)
        {
            Log("Bonus", item, amount, price, source);
        }

        private static void Log(string eventName, params object[] args)
        {
            UnityEngine.Debug.Log("Umeng " + eventName + ": " + string.Join(", ", args));
        }
    }
}
