/*
 * Holds a string together with an MD5 hex hash of it and verifies the pair whenever Value is read.
 * The setter stores the text and its hash. Check lets a value through when it counts as default or
 * when its hash matches. Otherwise it clears both fields and throws, putting the rejected value
 * and hash in the message.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Branovia.FindCommon.Model.Data
{
	public class HashedString
	{
		private string _value;
		private string _hash;
		private readonly string _defVal;

		public HashedString(string value, string hash, string defVal)
		{
			_value = value;
			_hash = hash;
			_defVal = defVal;
		}

		public HashedString(string defVal)
		{
			_defVal = defVal;
			_value = string.Empty;
			_hash = string.Empty;
		}

		public HashedString()
		{
			_value = string.Empty;
			_hash = string.Empty;
			_defVal = "0";
		}

		public virtual string Value
		{
			get
			{
				Check();
				return _value;
			}
			set
			{
				_value = value;
				// The argument is a string, so this binds to the static CalcHash(string) and
				// hashes the raw text with no prefix.
				_hash = CalcHash(value);
			}
		}

		public string Hash
		{
			get { return _hash; }
		}

		public bool IsDefault()
		{
			// A null or empty defVal makes an empty value the default; otherwise only exact,
			// case-sensitive equality counts.
			return string.IsNullOrEmpty(_defVal)
				? string.IsNullOrEmpty(_value)
				: _value.Equals(_defVal);
		}

		protected void Check()
		{
			if (!IsDefault() && _hash != CalcHash(_value))
			{
				var brokenHashString = _value + " - " + _hash;
				_value = string.Empty;
				_hash = string.Empty;
				throw new SystemException("Hash value corrupted : '" + brokenHashString + "'.");
			}
		}

		protected virtual string CalcHash(int value)
		{
			return CalcHash("asd123" + value);
		}

		protected static string CalcHash(string stringForHash)
		{
			UTF8Encoding encoding = new UTF8Encoding();
			byte[] keyBytes = encoding.GetBytes(stringForHash);
			byte[] hash;
			using (MD5CryptoServiceProvider cryptoServiceProvider = new MD5CryptoServiceProvider())
			{
				hash = cryptoServiceProvider.ComputeHash(keyBytes);
			}
			// Same hex formatting as HashedInt, giving 32 lowercase hex characters.
			string result = hash.Aggregate(string.Empty, (current, t) => current + Convert.ToString(t, 16).PadLeft(2, '0'));
			return result.PadLeft(32, '0');
		}
	}
}
