/*
 * Immutable pair of two values of any types, set once in the constructor and read through Item1
 * and Item2.
 */
namespace Branovia.FindCommon.Model.Data
{
	public class Tuple<U, V>
	{
		private readonly U _item1;
		private readonly V _item2;

		public Tuple(U item1, V item2)
		{
			_item1 = item1;
			_item2 = item2;
		}

		public U Item1
		{
			get { return _item1; }
		}

		public V Item2
		{
			get { return _item2; }
		}
	}
}
