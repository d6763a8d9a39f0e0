// Stand-in of UnityScript's Array: a growable list of any values; setting an index past the end grows it.
using System.Collections;

namespace UnityScript.Lang
{
	public class Array : CollectionBase
	{
		public int length { get { return Count; } }

		public object this[int index]
		{
			get { return InnerList[index]; }
			set { while (Count <= index) InnerList.Add(null); InnerList[index] = value; }
		}

		public void Add(object value) { InnerList.Add(value); }

		public int Push(object value) { return InnerList.Add(value) + 1; }

		public void Remove(object value) { InnerList.Remove(value); }

		public void Sort() { InnerList.Sort(); }

		public static implicit operator Array(object[] items)
		{
			Array array = new Array();
			array.InnerList.AddRange(items);
			return array;
		}
	}
}
