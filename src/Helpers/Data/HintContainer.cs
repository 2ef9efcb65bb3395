using System.Collections.Generic;
using Branovia.FindCommon.Model.Immutable;

namespace Branovia.FindCommon.Helpers.Data
{
	public static class HintContainer
	{
		private static readonly Dictionary<HintType, Hint> Hints = new Dictionary<HintType, Hint>
		{
			{ HintType.RandomLetter, new Hint(HintType.RandomLetter, null, "Hint_random_letter_title", "Hint_random_letter_description", null, 20, 0) },
			{ HintType.FirstAndLast, new Hint(HintType.FirstAndLast, null, "Hint_first_and_last_title", "Hint_first_and_last_description", null, 40, 0) },
			{ HintType.RemoveRedundant, new Hint(HintType.RemoveRedundant, null, "Hint_remove_redundant_title", "Hint_remove_redundant_description", null, 60, 0) }
		};

		public static Hint GetHint(HintType type)
		{
			return Hints[type];
		}
	}
}
