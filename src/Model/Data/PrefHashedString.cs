/*
 * A HashedString tied to a preference name. Its Value setter reports each change to the supplied
 * delegate once the base setter has stored the new text and its hash.
 */
namespace Branovia.FindCommon.Model.Data
{
	public class PrefHashedString : HashedString
	{
		private readonly string _prefName;
		private readonly OnValueChanged _valueChangedDelegate;

		public PrefHashedString(string value, string hash, string defVal, string prefName, OnValueChanged valueChangedDelegate) : base(value, hash, defVal)
		{
			_prefName = prefName;
			_valueChangedDelegate = valueChangedDelegate;
		}

		public PrefHashedString(string prefName, OnValueChanged valueChangedDelegate)
		{
			_prefName = prefName;
			_valueChangedDelegate = valueChangedDelegate;
		}

		public string PrefName
		{
			get { return _prefName; }
		}

		public delegate void OnValueChanged(PrefHashedString prefHashedString);

		public override string Value
		{
			get { return base.Value; }
			set
			{
				base.Value = value;
				_valueChangedDelegate(this);
			}
		}

		/// <summary>
		/// Puts the preference name in front of the salted number before hashing.
		/// </summary>
		protected override string CalcHash(int value)
		{
			return CalcHash(PrefName + "asd123" + value);
		}
	}
}
