/*
 * Joins strings with a separator by handing them to string.Join.
 */
using System.Collections.Generic;

namespace Branovia.FindCommon.Utils
{
	public static class StringUtils
	{
		public static string Join(string separator, IEnumerable<string> values)
		{
			return string.Join(separator, values);
		}
	}
}
