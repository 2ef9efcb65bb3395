namespace Branovia.FindCommon.Model.Immutable
{
	public enum QuestionType
	{
		Face,
		Logic,
		Country,
		Eyes,
		Shadow,
		Missing,
		Overall
	}
}
