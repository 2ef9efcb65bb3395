/*
 * Immutable question with a name, type, sprite name and words, plus a layout test and a JSON-like
 * ToString for logging.
 */
using System;

namespace Branovia.FindCommon.Model.Immutable
{
	public class Question
	{
		private readonly string _name;
		private readonly QuestionType _type;
		private readonly string _spriteName;
		private readonly string _words;

		public Question(string name, QuestionType type, string spriteName, string words)
		{
			_name = name;
			_type = type;
			_spriteName = spriteName;
			_words = words;
		}

		public string Name
		{
			get { return _name; }
		}

		public QuestionType Type
		{
			get { return _type; }
		}

		public string SpriteName
		{
			get { return _spriteName; }
		}

		public string Words
		{
			get { return _words; }
		}

		/// <summary>
		/// Face is the only multi-line type. Any type not listed here throws
		/// ArgumentOutOfRangeException, so a new QuestionType value must be added to this switch.
		/// </summary>
		public bool IsOneLine()
		{
			switch (Type)
			{
				case QuestionType.Face:
					return false;
				case QuestionType.Logic:
				case QuestionType.Country:
				case QuestionType.Eyes:
				case QuestionType.Shadow:
				case QuestionType.Missing:
				case QuestionType.Overall:
					return true;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		public override string ToString()
		{
			// Writes key/value pairs without outer braces, and inserts the values as they are,
			// without escaping.
			return string.Format(" \"name\":\"{0}\", \"question_type\":\"{1}\", \"spriteName\":\"{2}\", \"words\":\"{3}\" ", Name, Type, this._spriteName, this._words);
		}
	}
}
