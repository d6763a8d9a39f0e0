/*
 * Static helpers for the equipment system: random picks, a weighted index draw, conversions
 * between arrays and delimited strings, language slices from one string, level-up from experience,
 * color tags for two text markup styles, a hashtable written as a JSON-like string, DES encryption
 * to Base64, and time and percent formatting. The class derives from MonoBehaviour, but every
 * member is static, so none of them needs an instance.
 */
using UnityEngine;
using System;
using System.Collections;

[System.Serializable]
public class GlobalFormulaForEquipSystem : MonoBehaviour
{

	
	public static int RandomPick(int[] ints)
	{
		// The int overload of Random.Range excludes its upper bound, so every index from 0 to
		// Length−1 can come up; an empty array throws.
		return ints[UnityEngine.Random.Range(0,ints.Length)];
	}
	
	public static float RandomPick(float[] floats)
	{
		return floats[UnityEngine.Random.Range(0,floats.Length)];
	}
	
	public static string RandomPick(string[] strs)
	{
		return strs[UnityEngine.Random.Range(0,strs.Length)];
	}
	
	public static float PickFromFloatRateArray(float[] data)
	{
		// Returns an index, not a rate; with fewer than two entries it returns 0 without drawing.
		if (data.Length <= 1)
		{
			return 0;					
		}
		else
		{
			float totalRate = 0;
			int index;
			for(index = 0; index < data.Length; index++) totalRate += data[index];

			// Rates {1, 3} total 4; a draw of 2.5 becomes 1.5 after the first entry and −1.5 after
			// the second, so index 1 is returned, about three times in four. The final return 0 is
			// reached only if the subtractions leave a positive remainder.
			float randomValue = UnityEngine.Random.Range(0f,totalRate);

			for(index = 0; index < data.Length; index++)
			{
				randomValue -= data[index];
				if(randomValue <= 0)
				{
					return index;
				}	
			}
			return 0;
		}
	}
	
	public static void RandomDeleteListElementToTarget(System.Collections.Generic.List<int> intList, int targetNum)
	{
		while ( intList.Count > targetNum)
		{
			// A list already at or below targetNum is left unchanged.
			intList.RemoveAt(UnityEngine.Random.Range(0,intList.Count));
		}
	}

	public static string IntArrayToString(int[] intArray)
	{
		// Uses the same default separator "<int>" as StringToIntArray, so the two round-trip.
		return IntArrayToString(intArray, "<int>");
	}
	public static string IntArrayToString(int[] intArray, string cut)
	{
		int index;
		// Starts as null, so an empty array yields null rather than an empty string.
		string rs =  null;
		for(index = 0; index < intArray.Length; index++)
		{
			rs += intArray[index];
			if(index != intArray.Length-1) rs += cut;
		}
		return rs;
	}

	public static string FloatArrayToString(float[] floatArray, string cut)
	{
		int index;
		string rs =  null;
		for(index = 0; index < floatArray.Length; index++)
		{
			rs += floatArray[index];
			if(index != floatArray.Length-1) rs += cut;
		}
		return rs;
	}
	
	public static string StringArrayToString(float[] stringArray, string cut)
	{
		int index;
		string rs =  null;
		for(index = 0; index < stringArray.Length; index++)
		{
			rs += stringArray[index];
			if(index != stringArray.Length-1) rs += cut;
		}
		return rs;
	}

	public static int[] StringToIntArray(string str)
	{
		return StringToIntArray(str, "<int>");
	}

	public static int[] StringToIntArray(string str, string cut)
	{
		int index;
		int[] rs =  null;
		// cut is a regular expression, not literal text: "<int>" matches as written, but
		// characters such as "." or "|" would act as pattern syntax.
		string[] strs = System.Text.RegularExpressions.Regex.Split(str, cut, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
		rs = new int[strs.Length];
		
		// A parse failure silently ends the loop: earlier slots keep their values and the rest
		// stay 0, so "1<int>x<int>3" gives {1, 0, 0}.
		try{
			for(index = 0; index < rs.Length; index++) rs[index] = int.Parse(strs[index]);
		}catch(Exception){}
		
		return rs;
	}
	
	public static float[] StringToFloatArray(string str, string cut)
	{
		int index;
		float[] rs =  null;
		string[] strs = System.Text.RegularExpressions.Regex.Split(str, cut, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
		rs = new float[strs.Length];
		
		try{
			// Same partial-fill behavior as StringToIntArray on a bad number.
			for(index = 0; index < rs.Length; index++) rs[index] = float.Parse(strs[index]);
		}catch(Exception){}
		
		return rs;
	}
	
	public static string[] StringToStringArray(string str, string cut)
	{
		string[] rs =  null;
		rs = System.Text.RegularExpressions.Regex.Split(str, cut, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
		return rs;
	}
	
	public static string GetACutFormString(string str)
	{
		// The string holds one section per language, separated by "{l}", picked by
		// GlobalOption.langIndex.
		return GetACutFormString(str, "{l}", GlobalOption.langIndex);
	}
	
	public static string GetACutFormString(string str, string cut, int index)
	{
		if(string.IsNullOrEmpty(str)) return string.Empty;
		
		string[] strs = null;
		strs = System.Text.RegularExpressions.Regex.Split(str, cut, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
		
		// "A{l}B" with index 1 gives "B"; index 5 is out of range and falls back to "A".
		if(index < strs.Length) return strs[index];
		else return strs[0];
	}

	
	/// <summary>
	/// curStat.x is the level and curStat.y the experience toward the next level;
	/// levelNeedExpArray[n] is what level n needs.
	/// </summary>
	public static Vector2 AddExpToLevelUp(Vector2 curStat, int getExp, int[] levelNeedExpArray)
	{

		curStat.y += getExp;
		while (true) 
		{
			if (curStat.x >= levelNeedExpArray.Length)
			{
				curStat.y = 0;
				break;
			}
			// Level 0 with 0 exp gains 250 against {100, 200}: 250 − 100 leaves 150 at level 1,
			// 150 < 200 stops, result (1, 150). Once the level reaches the array length,
			// experience is reset to 0.
			if (curStat.y >= levelNeedExpArray[(int)curStat.x])
			{
				curStat.y -=  levelNeedExpArray[(int)curStat.x];
				curStat.x +=  (1);
				continue;
			}
			break ;
		}
		
		return curStat;
	}
	public static Vector2 AddExpToLevelUp(Vector2 curStat, int getExp, int[] levelNeedExpArray, int maxLevel)
	{
		Vector2 resultStat = AddExpToLevelUp(curStat, getExp, levelNeedExpArray);
		
		// Experience left over at the cap is discarded.
		if(resultStat.x >= maxLevel)
		{
			resultStat.x = maxLevel;
			resultStat.y = 0;
		}
		
		return resultStat;
	}


	public static string ColorToHexForRichTixe( Color color )
	{
		string hex = "<color=#";
		int temp;
		// Channels are truncated, not rounded (0.5 × 255 = 127.5 becomes 127, "7f"), and alpha is
		// included: white gives "<color=#ffffffff>".
		temp = (int)(color.r*255); hex += temp.ToString("x2");
		temp = (int)(color.g*255); hex += temp.ToString("x2");
		temp = (int)(color.b*255); hex += temp.ToString("x2");
		temp = (int)(color.a*255); hex += temp.ToString("x2");
		hex += ">";
		return hex;
	}
	
	public static string ColorToHexForNgui( Color color )
	{
		// No alpha here; red gives "[ff0000]".
		string hex = "[";
		int temp;
		temp = (int)(color.r*255); hex += temp.ToString("x2");
		temp = (int)(color.g*255); hex += temp.ToString("x2");
		temp = (int)(color.b*255); hex += temp.ToString("x2");
		hex += "]";
		return hex;
	}
	
	public static string HashToJsonLit(Hashtable hash)
	{
		string result = "{";
		bool firstone = true;
		foreach (DictionaryEntry item in hash)
		{
			if(firstone) firstone = false;
			else result += ", ";
			
			result += "\"" + item.Key + "\": ";
			
			// Strings are quoted with their contents copied unchanged; other values use ToString,
			// so a bool prints True, and a null value throws at GetType.
			if(item.Value.GetType() == typeof(string))
			{
				result += "\"" + item.Value + "\"";
			}
			else
			{
				result += "" + item.Value;
			}
		}
		result += "}";
		return result;
	}

	
	public static string Encrypt(string data, string key, string iv)
    {
        try
        {
	        // DES needs an 8-byte key and IV, so strings with another UTF-8 length make
	        // CreateEncryptor throw, and the method returns "nul".
	        byte[] bKey = System.Text.Encoding.UTF8.GetBytes(key);
	        byte[] bIV = System.Text.Encoding.UTF8.GetBytes(iv);
	        byte[] bData = System.Text.Encoding.UTF8.GetBytes(data);
	
	        System.Security.Cryptography.DESCryptoServiceProvider DCSP = new System.Security.Cryptography.DESCryptoServiceProvider();
	        System.IO.MemoryStream MStream = new System.IO.MemoryStream();
	        System.Security.Cryptography.CryptoStream CStream = new System.Security.Cryptography.CryptoStream(MStream, DCSP.CreateEncryptor(bKey, bIV), System.Security.Cryptography.CryptoStreamMode.Write);
	
	        CStream.Write(bData, 0, bData.Length);
	        // Writes the padded final block; without it the output would lack its tail.
	        CStream.FlushFinalBlock();
	
	        return System.Convert.ToBase64String(MStream.ToArray());
        }
        catch( Exception )
        {
            return "nul";
        }
    }




	
	public static string LangArrayToLangString(UnityScript.Lang.Array langArray, string cut)
	{
		// A null array gives an empty string, but an empty array gives null, since result starts
		// as null.
		if( langArray == null ) return string.Empty;
		
		int i;
		string result = null;	
		for(i = 0; i < langArray.Count; i++)
		{
			if(i!= 0) result += cut;
			result += langArray[i] as string;
		}
		return result;
	}
	
	
	
	public static string floatToTime(float foo)
	{
		string str = null;
		
		// 3725 s gives 1 hour, (3725 % 3600) / 60 = 2 minutes and 125 % 60 = 5 seconds, written
		// "01:02:05"; more than 99 hours prints extra digits.
		str = String.Empty + Mathf.FloorToInt(foo/3600).ToString("00") + ":"; // 返回小时
	   	str += String.Empty + Mathf.FloorToInt((foo%3600)/60).ToString("00") + ":"; //返回分
	   	str += String.Empty + Mathf.FloorToInt((foo%3600%60)).ToString("00"); //返回秒
	   	return str;
	}
	
	
	public static string floatToTime2(float foo)
	{
		string str = null;
		// The hour part is left out below one hour, so 125 s gives "02:05".
		if (foo >= 3600)
			str = String.Empty + Mathf.FloorToInt(foo/3600).ToString("00") + ":"; // 返回小时
	   	str += String.Empty + Mathf.FloorToInt((foo%3600)/60).ToString("00") + ":"; //返回分
	   	str += String.Empty + Mathf.FloorToInt((foo%3600%60)).ToString("00"); //返回秒
	   	return str;
	}
	
	public static string TwoFloatToRate(float a, float b, int fp) 
	{
		// fp sets the number of decimals: a = 1, b = 3, fp = 1 gives "33.3%".
		if(b != 0) return ((a / b * 100).ToString("f" + fp) + "%");
		else return "0%";
	}
}
