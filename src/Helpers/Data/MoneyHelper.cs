using Branovia.FindCommon.Model.Data;

namespace Branovia.FindCommon.Helpers.Data
{
	public static class MoneyHelper
	{
		private const string MoneyName = "money";

		public static int GetMoney()
		{
			return PrefHashedValContainer.GetInt(MoneyName).Value;
		}

		public static void AddMoney(int amount)
		{
			PrefHashedInt money = PrefHashedValContainer.GetInt(MoneyName);
			money.Value = money.Value + amount;
		}
	}
}
