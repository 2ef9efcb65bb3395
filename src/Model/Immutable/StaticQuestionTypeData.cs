namespace Branovia.FindCommon.Model.Immutable
{
	public static class StaticQuestionTypeData
	{
		public static string GetNameTextKey(this QuestionType questionType)
		{
			return "QuestionType_" + questionType;
		}
	}
}
