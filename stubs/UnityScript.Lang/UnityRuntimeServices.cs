// Stand-in of UnityScript's runtime services for converted for-in loops: the loop's enumerator, the write-back of
// the loop variable into a list, an enumerator that yields nothing; and the length extension of arrays.
using System.Collections;

namespace UnityScript.Lang
{
	public static class UnityRuntimeServices
	{
		public static readonly IEnumerator EmptyEnumerator = new object[0].GetEnumerator();

		public static IEnumerator GetEnumerator(object collection)
		{
			return collection is IList ? new ListEnumerator((IList)collection) : ((IEnumerable)collection).GetEnumerator();
		}

		// Stores the loop variable back at the loop's place in a list; other collections have no place to store it.
		public static void Update(IEnumerator enumerator, object value)
		{
			ListEnumerator listEnumerator = enumerator as ListEnumerator;
			if (listEnumerator != null && !Equals(listEnumerator.Current, value)) listEnumerator.list[listEnumerator.index] = value;
		}

		class ListEnumerator : IEnumerator
		{
			public IList list;
			public int index = -1;
			public ListEnumerator(IList list) { this.list = list; }
			public object Current { get { return list[index]; } }
			public bool MoveNext() { return ++index < list.Count; }
			public void Reset() { index = -1; }
		}
	}

	public static class Extensions
	{
		public static int get_length(System.Array array) { return array.Length; }
	}
}
