/*
 * Builds a WWWForm whose fields are signed. AddField records each pair, and CRC32Encrypt, called
 * after the last field, appends a "sign" field with the CRC32 of the sorted pairs plus part of the
 * token.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class WWWFormSec
{
	public WWWForm myForm;
	private Dictionary<string, string> myDataDic;
	private List<string> keyList;
	private string token;
	public WWWFormSec()
	{
		myForm = new WWWForm();

		myDataDic = new Dictionary<string, string>();
		keyList = new List<string>();

		token = "SIGN_TOKEN_PLACEHOLDER";
	}

	/// <summary>
	/// A "token" field replaces the default signing token; adding the same key twice throws from
	/// the dictionary.
	/// </summary>
	public virtual void AddField(string key, object content)
	{
		if (key == "token")
			token = content.ToString();
		myForm.AddField(key, content.ToString());

		myDataDic.Add(key, content.ToString());
		keyList.Add(key);
	}

	public virtual void CRC32Encrypt()
	{
		keyList.Sort();

		string tempKeys = null;
		foreach (string key in keyList)
		{
			tempKeys += "&" + key + "=" + myDataDic[key];
		}

		if (!string.IsNullOrEmpty(tempKeys))
			tempKeys = tempKeys.Substring(1);

		// Appends the token's characters at odd indexes, so "abcdef" adds "bdf" after pairs like
		// "a=1&b=2"; the checksum is written in lowercase hex.
		for (int tempInt = 1; tempInt < token.Length; tempInt += 2)
			tempKeys += token[tempInt];

		myForm.AddField("sign", CRC32.GetCRC32(tempKeys).ToString("x"));
	}
}
