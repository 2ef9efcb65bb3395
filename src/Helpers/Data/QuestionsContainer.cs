using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Branovia.FindCommon.Model.Immutable;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Branovia.FindCommon.Helpers.Data
{
	public static class QuestionsContainer
	{
		private const string QuestionsPath = "questions/questions";

		private static ReadOnlyCollection<Question> _questions;

		public static ReadOnlyCollection<Question> GetQuestions()
		{
			if (_questions == null)
			{
				TextAsset textAsset = Resources.Load<TextAsset>(QuestionsPath);
				List<Question> questions = new List<Question>();
				foreach (JObject item in JArray.Parse(textAsset.text))
				{
					QuestionType type = (QuestionType)Enum.Parse(typeof(QuestionType), (string)item["question_type"]);
					questions.Add(new Question((string)item["name"], type, (string)item["spriteName"], (string)item["words"]));
				}

				_questions = questions.AsReadOnly();
			}

			return _questions;
		}
	}
}
