// Stand-in for the UnityScript runtime's dynamic Array: an object indexer that grows on set,
// converted implicitly from any System.Array.
using System.Collections;
using System.Collections.Generic;

namespace UnityScript.Lang
{
	public class Array : IEnumerable
	{
		List<object> items = new List<object>();

		public Array() { }
		public static implicit operator Array(System.Array values)
		{
			Array a = new Array();
			foreach (object v in values) a.items.Add(v);
			return a;
		}
		public int length { get { return items.Count; } }
		public object this[int index]
		{
			get { return items[index]; }
			set { while (items.Count <= index) items.Add(null); items[index] = value; }
		}
		public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
	}
}
