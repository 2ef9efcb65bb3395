/*
 * Immutable description of a hint: its type, sprite name, text keys for title, description and
 * watch description, and a price made of two parts.
 */
namespace Branovia.FindCommon.Model.Immutable
{
	public class Hint
	{
		private readonly HintType _type;
		private readonly string _spriteName;
		private readonly string _titleKey;
		private readonly string _descriptionKey;
		private readonly string _watchDescriptionKey;
		private readonly int _price1;
		private readonly int _price2;

		public Hint(HintType type, string spriteName, string titleKey, string descriptionKey, string watchDescriptionKey, int price1, int price2)
		{
			_type = type;
			_spriteName = spriteName;
			_watchDescriptionKey = watchDescriptionKey;
			_descriptionKey = descriptionKey;
			_titleKey = titleKey;
			_price1 = price1;
			_price2 = price2;
		}

		public HintType Type
		{
			get { return _type; }
		}

		public string SpriteName
		{
			get { return _spriteName; }
		}

		public string TitleKey
		{
			get { return _titleKey; }
		}

		public string DescriptionKey
		{
			get { return _descriptionKey; }
		}

		public string WatchDescriptionKey
		{
			get { return _watchDescriptionKey; }
		}

		/// <summary>
		/// Price is the sum of both parts, e.g. 30 and 20 give 50; the parts themselves are not
		/// exposed.
		/// </summary>
		public int Price
		{
			get { return _price1 + _price2; }
		}
	}
}
