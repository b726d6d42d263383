/*
 * Holds the key/value parameters that tell module instances apart: aisModuleParam is one pair that
 * cannot be changed after construction, and aisModuleParams is an ordered list of them. The
 * coordinator passes such sets to a module's Start and compares them when looking for a module
 * that is already started. Equality is by content, while Replace and Update rebuild entries, so a
 * changed key moves to the end of the list.
 */
using System.Collections.Generic;
using System.Linq;

namespace AisModuleCore
{
	public class aisModuleParam
	{
        public aisModuleParamKey Key { get; protected set; }
		public object Value { get; protected set; }

        public aisModuleParam(aisModuleParamKey key, object value)
		{
			Key = key;
			Value = value;
		}

        public override bool Equals(object obj)
        {
            // Equal when the keys match and the values are equal by object.Equals, which also
            // treats two nulls as equal.
            return obj is aisModuleParam && (obj as aisModuleParam).Key == Key && object.Equals((obj as aisModuleParam).Value, Value);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public class aisModuleParams
	{
        public int Count { get { return list.Count; } }
		List<aisModuleParam> list = new List<aisModuleParam>();
		
		public aisModuleParams() {}

        public aisModuleParams(aisModuleParam param) 
		{ 
			list.Add(param); 
		}

        public aisModuleParams(aisModuleParamKey paramKey, object paramValue)
		{
			list.Add(new aisModuleParam(paramKey, paramValue));
		}

        public aisModuleParams(params aisModuleParam[] pList)
		{
			foreach (aisModuleParam p in pList)
				list.Add(p);
		}

		/// <summary>
		/// Accepts duplicate keys; the indexer then sees only the first.
		/// </summary>
		public void Add(aisModuleParam param) { list.Add(param); }

		public void Add(aisModuleParamKey key) => list.Add(new aisModuleParam(key, null));

        public void AddRange(aisModuleParams mParams)
        {
            list.AddRange(mParams.list);
        }

		/// <summary>
		/// Returns null when the key is absent.
		/// </summary>
		public aisModuleParam this[aisModuleParamKey key] { get { return list.FirstOrDefault(ii => ii.Key == key); } }

		public override bool Equals(object obj)
		{
			if (!(obj is aisModuleParams) || !((obj as aisModuleParams).list.Count == list.Count))
				return false;

			// Requires the same count, and every entry of the other set must have its key here
			// with an equal value in the first matching entry; e.g. {A:1} equals {A:1} but not
			// {A:2}, and two empty sets are equal.
			return (obj as aisModuleParams).Count == 0 || (obj as aisModuleParams).list.All(i => ContainsKey(i.Key) && ((this[i.Key].Value == null && i.Value == null) || object.Equals(this[i.Key].Value, i.Value)));			
		}

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public void Clear() { list.Clear(); }

		public void Replace(aisModuleParamKey key, object value)
		{
			// Removes the first entry with the key and appends a new one, so the key moves to the
			// end.
			aisModuleParam param = this[key];

			if (param == null)
				list.Add(new aisModuleParam(key, value));
			else
			{
				list.Remove(this[key]);
				list.Add(new aisModuleParam(key, value));
			}
		}

		public void Update(aisModuleParams mParams)
		{
			foreach (var i in mParams.list)
				Replace(i.Key, i.Value);
		}

		public bool ContainsKey(aisModuleParamKey key) => list.Any(i => i.Key == key);
	}

}
