namespace Branovia.FindCommon.Model.Immutable
{
	public enum QuestionResultType
	{
		Right,
		Norm,
		Wrong
	}
}
