namespace Branovia.FindCommon.Model.Immutable
{
	public enum HintType
	{
		RandomLetter,
		FirstAndLast,
		RemoveRedundant
	}
}
