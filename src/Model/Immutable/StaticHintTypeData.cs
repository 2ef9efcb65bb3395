/*
 * Extension methods that build preference names from a hint type, e.g. a value X gives "hints_X"
 * and "active_hints_X".
 */
namespace Branovia.FindCommon.Model.Immutable
{
	public static class StaticHintTypeData
	{
		public static string GetAllPrefName(this HintType hintType)
		{
			return "hints_" + hintType;
		}

		public static string GetActivePrefName(this HintType hintType)
		{
			return "active_hints_" + hintType;
		}
	}
}
