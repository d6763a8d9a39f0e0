/*
 * Loads key/value settings from a Unity TextAsset into a string dictionary and reads them back as
 * strings, ints or floats with fallbacks. Inti must run first: it empties myData and refills it
 * from myText, one "key <=> value" pair per line. The getters then look keys up and return an
 * empty string, zero or the caller's default when a key is missing or its value does not parse.
 * SetData and RemoveData change only the in-memory map.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[System.Serializable]
public partial class DataDictionaryForRandomEquip 
{
		public virtual void Inti()
	{
		// Clearing first means a reload drops keys that left the text, and a missing asset leaves
		// the map empty rather than stale.
		this.myData.Clear();
		
		if (!((bool)this.myText)) {
			return;
		}
		
		string str = this.myText.text;
		
		string[] strArray = System.Text.RegularExpressions.Regex.Split(str, "\n", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
		
		for( int i = 0; i < strArray.Length; i++ ) {
			// A line without "<=>" yields one part and is skipped, and parts after the second are
			// ignored; "hp <=> 120\r" gives key "hp" and value "120" after trimming.
			var dataArray = System.Text.RegularExpressions.Regex.Split(strArray[i], "<=>", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
			
			if (dataArray.Length >= 2) {
				dataArray[0] = this.DealString(dataArray[0]);
				dataArray[1] = this.DealString(dataArray[1]);
				
				if (!String.IsNullOrEmpty(dataArray[0]) && !String.IsNullOrEmpty(dataArray[1])) {
					// The indexer, unlike Add, lets a repeated key keep its last line's value
					// instead of throwing.
					this.myData[dataArray[0]] = dataArray[1];
				}
			}
		}
	}

		public virtual string GetData(string key)
	{
		string dataValue = null;
		// On a miss TryGetValue sets dataValue to null; a null key throws ArgumentNullException.
		this.myData.TryGetValue(key, out dataValue);
		return String.IsNullOrEmpty(dataValue) ? String.Empty : dataValue;
	}

		public virtual string GetData(string key, string def)
	{
		string dataValue = def;
		// A miss overwrites dataValue with null, so the default comes from the check below, not
		// from this initialization.
		this.myData.TryGetValue(key, out dataValue);
		return String.IsNullOrEmpty(dataValue) ? def : dataValue;
	}

		public virtual void SetData(string key, string _value)
	{
		this.myData[key] = _value;
	}

		public virtual int GetIntData(string key)
	{
		string dataValue = null;
		this.myData.TryGetValue(key, out dataValue);

		int dataResult = 0;

		try {
			// A missing key leaves dataValue null, and Int32.Parse throws on null as on bad text,
			// so both cases end in the catch and return 0.
			dataResult = System.Int32.Parse(dataValue);
			return dataResult;
		} catch (Exception) {
			return 0;
		}
	}

		public virtual int GetIntData(string key, int def)
	{
		string dataValue = def + "";
		this.myData.TryGetValue(key, out dataValue);

		int dataResult = 0;

		try {
			// As in GetData(key, def), a miss resets dataValue to null, so Parse throws and the
			// catch returns def.
			dataResult = System.Int32.Parse(dataValue);
			return dataResult;
		} catch (Exception) {
			return def;
		}
	}

		public virtual float GetFloatData(string key)
	{
		string dataValue = null;
		this.myData.TryGetValue(key, out dataValue);
		
		float dataResult = 0;

		try {
			// Single.Parse follows the current culture, so "1.5" fails and returns 0 where the
			// decimal separator is a comma.
			dataResult = System.Single.Parse(dataValue);
			return dataResult;
		} catch (Exception) {
			return 0;
		}
	}

		public virtual float GetFloatData(string key, float def)
	{
		string dataValue = def + "";
		this.myData.TryGetValue(key, out dataValue);
		
		float dataResult = 0;

		try {
			dataResult = System.Single.Parse(dataValue);
			return dataResult;
		} catch (Exception) {
			return def;
		}
	}

		public virtual void RemoveData(string key)
	{
		if (this.myData.ContainsKey(key)) {
			this.myData.Remove(key);
		}
	}
		/// <summary>
		/// Trims the white space around a key or value, the "\r" of a CRLF line included.
		/// </summary>
		public virtual string DealString(string str)
	{
		return str.Trim();
	}

			public Dictionary<string, string> myData;
			public TextAsset myText;
	public DataDictionaryForRandomEquip()
	{
		this.myData = new System.Collections.Generic.Dictionary<string, string>();
	}
}
