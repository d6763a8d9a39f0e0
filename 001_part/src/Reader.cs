/*
 * Exports a set of TextAssets as one tab-separated table to aaaaa.txt in persistentDataPath. The
 * header is ID plus the keys read from the first asset, and each asset then adds one row with its
 * asset name and its value for each header key.
 */
using System;
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using UnityScript.Lang;
using Boo.Lang;

[System.Serializable]
public class Reader : MonoBehaviour
{
	public TextAsset[] textFile;
	public DataDictionaryForRandomEquip dataReader = new DataDictionaryForRandomEquip();
	public List<string> titles = new List<string>();
	public Dictionary<string, string> valuePairs = new Dictionary<string, string>(); 
	public string outPutString;
   
	public virtual void Start()
	{
		int i = default(int);
		int j = default(int);
      
		string lCurString = null;
		string lCurCell = null;
		// Needs at least one TextAsset, because the header keys come only from textFile[0]. Keys
		// found only in later files get no column.
		dataReader.myText = textFile[0];
		dataReader.Inti();
		i = 0;
			titles.Add("ID");         
		foreach (KeyValuePair<string,string> data in dataReader.myData)
		{
         
			titles.Add(data.Key);
         
		}
      
		lCurString = string.Empty;
		i = 0;
		while (i < titles.Count)
		{
			lCurString = lCurString + titles[i];
			lCurString = lCurString + "\t";
			i = i + 1;
		}
		outPutString = lCurString + "\n";
		i = 0;
		while (i < textFile.Length)
		{
			// A fresh reader for each asset keeps one file's data from mixing into the next row.
			dataReader = new DataDictionaryForRandomEquip();
			dataReader.myText = textFile[i];
			dataReader.Inti();
			lCurString = string.Empty;
			j = 0;
			while (j < titles.Count)
			{
				if (titles[j] == "ID")
				{
					lCurString = lCurString + textFile[i].name;
				}
            
				else
				{
					// A cell falls back to the string value when the float lookup gives 0, as it
					// does for a text value.
					lCurCell = string.Empty + dataReader.GetFloatData(titles[j]);
					if (lCurCell == "0")
					{
						lCurCell = string.Empty + dataReader.GetData(titles[j]);
					}
					// Newlines are removed so that each asset stays on a single output line.
					lCurCell = lCurCell.Replace("\n", string.Empty);
					lCurString = lCurString + lCurCell;
				}
				lCurString = lCurString + "\t";
				j = j + 1;
         
			}
			outPutString = outPutString + lCurString + "\n";
			i = i + 1;
		}
      
		print(Application.persistentDataPath);
		GetSetFiles.SetFiles("aaaaa.txt", outPutString);
	}

	public virtual void Main() {}
}
