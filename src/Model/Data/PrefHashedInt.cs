/*
 * A HashedInt tied to a preference name. Every set of Value calls the supplied delegate with this
 * object. The hash mixes the preference name into the salted text, so a hash taken from another
 * preference name does not match the same number.
 */
namespace Branovia.FindCommon.Model.Data
{
	public class PrefHashedInt : HashedInt
	{
		private readonly string _prefName;
		private readonly OnValueChanged _valueChangedDelegate;

		public PrefHashedInt(int value, string hash, string defVal, string prefName, OnValueChanged valueChangedDelegate) : base(value, hash, defVal)
		{
			_prefName = prefName;
			_valueChangedDelegate = valueChangedDelegate;
		}

		public PrefHashedInt(string prefName, OnValueChanged valueChangedDelegate)
		{
			_prefName = prefName;
			_valueChangedDelegate = valueChangedDelegate;
		}

		public string PrefName
		{
			get { return _prefName; }
		}

		public delegate void OnValueChanged(PrefHashedInt prefHashedInt);

		public override int Value
		{
			get { return base.Value; }
			set
			{
				base.Value = value;
				// Runs after the base setter, so the callback already sees the new value and hash.
				_valueChangedDelegate(this);
			}
		}

		protected override string CalcHash(int value)
		{
			return CalcHash(PrefName + "asd123" + value);
		}
	}
}
