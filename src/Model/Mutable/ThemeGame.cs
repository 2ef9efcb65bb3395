/*
 * Runs a game over the fixed question list from QuestionsContainer, keeping progress in the hashed
 * "last_question" value. The stored number is a zero-based index. The current question is read at
 * that index, completing a question increments it, and the game counts as completed once the index
 * reaches the question count. A per-question input character count is reset when a question starts
 * and replaced by AddInputCharsCount.
 */
using System.Collections.ObjectModel;
using Branovia.FindCommon.Helpers;
using Branovia.FindCommon.Helpers.Data;
using Branovia.FindCommon.Model.Data;
using Branovia.FindCommon.Model.Immutable;

namespace Branovia.FindCommon.Model.Mutable
{
	public class ThemeGame : IGame
	{
		private readonly ReadOnlyCollection<Question> _questions;
		private HashedInt _currentQuestionNumber;
		private int _completedCharsCount;

		public ThemeGame()
		{
			_questions = QuestionsContainer.GetQuestions();
			_currentQuestionNumber = PrefHashedValContainer.GetInt("last_question");
		}

		bool IGame.IsCompleted()
		{
			return _currentQuestionNumber.Value >= _questions.Count;
		}

		Question IGame.GetCurrentQuestion()
		{
			// After completion the index equals Count and indexing throws, so check IsCompleted
			// first.
			return _questions[_currentQuestionNumber.Value];
		}

		public void OnCurrentQuestionStarted()
		{
			_completedCharsCount = 0;
		}

		public void OnCurrentQuestionCompleted()
		{
			// Goes through Value's getter and setter, so the stored hash is checked and then
			// rewritten for the new index.
			_currentQuestionNumber.Value++;
		}

		public void AddInputCharsCount(int localizedCharsCount)
		{
			// Assigns rather than adds: the latest count replaces the previous one.
			_completedCharsCount = localizedCharsCount;
		}

		public int GetQuestionNumber()
		{
			// One-based for display, e.g. index 0 shows as question 1.
			return _currentQuestionNumber.Value + 1;
		}

		public int GetQuestionsCount()
		{
			return _questions.Count;
		}

		public int GetInputCharsCount()
		{
			return _completedCharsCount;
		}

		public void OnHintUsed(HintType hintType)
		{
		}
	}
}
