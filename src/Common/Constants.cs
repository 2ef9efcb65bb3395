namespace Branovia.FindCommon.Common
{
	public static class Constants
	{
		public static readonly char[] WordSplitChars = { '|' };
	}
}
