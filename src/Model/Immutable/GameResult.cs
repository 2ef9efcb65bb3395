/*
 * Immutable record of one answered question: the game, the question, the result type and the
 * entered words, all fixed at construction. The input array is kept and returned as the same
 * reference, so changes to its elements show through InputWords.
 */
using Branovia.FindCommon.Model.Mutable;

namespace Branovia.FindCommon.Model.Immutable
{
	public class GameResult
	{
		private readonly IGame _game;
		private readonly Question _question;
		private readonly QuestionResultType _type;
		private readonly string[] _inputWords;

		public GameResult(IGame game, Question question, QuestionResultType type, string[] inputWords)
		{
			_game = game;
			_question = question;
			_type = type;
			_inputWords = inputWords;
		}

		public IGame Game
		{
			get { return _game; }
		}

		public Question Question
		{
			get { return _question; }
		}

		public QuestionResultType Type
		{
			get { return _type; }
		}

		public string[] InputWords
		{
			get { return _inputWords; }
		}
	}
}
