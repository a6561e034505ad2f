/*
 * A dictionary stored as two parallel lists that Unity can serialize, where keys[i] maps to
 * values[i]. Every lookup is a linear IndexOf using Equals, so cost grows with size. Add
 * overwrites the value of an existing key instead of adding a duplicate, and Get returns
 * default(TValue) for a missing key.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
[Serializable]
public class SerializableDictionary<TKey, TValue> {
       
       [SerializeField]
       [HideInInspector]
        public List<TKey> keys = new List<TKey>();
       
       [SerializeField]
       [HideInInspector]
        public List<TValue> values=new List<TValue>();

	public void Add(TKey key,TValue value)
	{
		var keyIndex = keys.IndexOf(key);
		if(keyIndex>=0)
		{
			values[keyIndex] = value;
			return;
		}
		keys.Add(key);
		values.Add(value);
	}
	public TValue Get(TKey key)
	{
		var keyIndex = keys.IndexOf(key);
		if(keyIndex>=0)
		{
			return values[keyIndex];
		}
		return default(TValue);
	}
	public void Remove(TKey key)
	{
		var keyIndex = keys.IndexOf(key);
		if(keyIndex>=0)
		{
			keys.RemoveAt(keyIndex);
			values.RemoveAt(keyIndex);
		}
	}
	/// <summary>
	/// Removes only the first pair whose value equals the argument.
	/// </summary>
	public void Remove(TValue value)
	{
		var valueIndex = values.IndexOf(value);
		if(valueIndex>=0)
		{
			keys.RemoveAt(valueIndex);
			values.RemoveAt(valueIndex);
		}
	}
	public int IndexOf(TValue value)
	{
		return values.IndexOf(value);
	}

	public bool ContainsKey(TKey key){
		return keys.Contains(key);
	}
	public bool ContainsValue(TValue value){
		return values.Contains(value);
	}
	public void Clear()
	{
		keys.Clear();
		values.Clear();
	}
	/// <summary>
	/// ToArray returns new arrays, so changing them does not affect the stored lists.
	/// </summary>
	public TKey[] GetKeys()
	{
		return keys.ToArray();
	}
	public TValue[] GetValues()
	{
		return values.ToArray();
	}
	public int GetSize() {
		return keys.Count;
	}
}
