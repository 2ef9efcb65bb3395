using Branovia.FindCommon.Model.Immutable;

namespace Branovia.FindCommon.Model.Mutable
{
	public interface IGame
	{
		bool IsCompleted();

		Question GetCurrentQuestion();

		int GetQuestionNumber();

		void OnCurrentQuestionStarted();

		void OnCurrentQuestionCompleted();

		void OnHintUsed(HintType hintType);
	}
}
