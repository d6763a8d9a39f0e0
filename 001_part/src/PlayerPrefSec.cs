/*
 * Stores ints, floats and strings in Unity PlayerPrefs with both the entry name and the value
 * passed through EncryptDES, so what is written is Base64 ciphertext. Each setter turns the value
 * into text, encrypts the value and then the key, and writes with PlayerPrefs.SetString. Each
 * getter encrypts the key the same way to find the entry, decrypts the stored text and parses it.
 * Encryption with a fixed key and IV gives the same output for the same input, which is what lets
 * a getter find the entry a setter wrote. The cipher key comes from the first eight characters of
 * GlobalOption.playerUdid plus a fixed suffix, so reads only succeed while that prefix is
 * unchanged.
 */
using System;
using System.IO;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using Boo.Lang.Runtime;

[System.Serializable]
public class PlayerPrefSec : MonoBehaviour
{
	[System.NonSerialized]
	public static string Keys = "IV000000";

	public static void SetInt(string keyName, int intValue)
	{
		string src = null;	
		// Converts the int to text so GetInt can parse it back after decrypting.
		src = RuntimeServices.op_Addition(string.Empty, intValue);	
		src = EncryptDES(src);
		// The key name is encrypted too, with the same key and IV as every getter, so the getter
		// produces the same stored name.
		keyName = EncryptDES(keyName);	
		PlayerPrefs.SetString(keyName, src);
	}

	public static int GetInt(string keyName)
	{
		string src = null;
		keyName = EncryptDES(keyName);	
		int result;
		// A missing entry gives 0; the two-argument overload differs only in returning defValue
		// here and on failure.
		if (!PlayerPrefs.HasKey(keyName))
		{
			result = 0;
		}
		else
		{
			src = PlayerPrefs.GetString(keyName);
			int value;
			try
			{
				// DecryptDES returns an empty string on any failure, so int.Parse then throws and
				// the catch gives 0.
				src = DecryptDES(src);	
				value = int.Parse(src);	
			}
			catch (Exception)
			{
				value = 0;
			}
			result = value;
		}
		return result;
	}

	public static int GetInt(string keyName, int defValue)
	{
		string src = null;
		keyName = EncryptDES(keyName);	
		int result;
		if (!PlayerPrefs.HasKey(keyName))
		{
			result = defValue;
		}
		else
		{
			src = PlayerPrefs.GetString(keyName);	
			int value;
			try
			{
				src = DecryptDES(src);
				value = int.Parse(src);
			}
			catch (Exception)
			{
				value = defValue;
			}
			result = value;
		}
		return result;
	}

	public static void SetFloat(string keyName, float floatValue)
	{
		string src = null;	
		src = RuntimeServices.op_Addition(string.Empty, floatValue);
		src = EncryptDES(src);
		keyName = EncryptDES(keyName);	
		PlayerPrefs.SetString(keyName, src);
	}

	public static float GetFloat(string keyName)
	{
		string src = null;
		keyName = EncryptDES(keyName);	
		float result;
		if (!PlayerPrefs.HasKey(keyName))
		{
			result = 0;
		}
		else
		{
			src = PlayerPrefs.GetString(keyName);
			float value;
			try
			{
				src = DecryptDES(src);
				value = float.Parse(src);
			}
			catch (Exception)
			{
				value = 0;
			}
			result = value;
		}
		return result;
	}

	public static float GetFloat(string keyName, float defValue)
	{
		string src = null;
		keyName = EncryptDES(keyName);
		float result;
		if (!PlayerPrefs.HasKey(keyName))
		{
			result = defValue;
		}
		else
		{
			src = PlayerPrefs.GetString(keyName);
			float value;
			try
			{
				src = DecryptDES(src);
				value = float.Parse(src);
			}
			catch (Exception)
			{
				value = defValue;
			}
			result = value;
		}
		return result;
	}

	public static void SetString(string keyName, string stringValue)
	{
		stringValue = EncryptDES(stringValue);
		keyName = EncryptDES(keyName);	
		PlayerPrefs.SetString(keyName, stringValue);
	}

	public static string GetString(string keyName)
	{
		string src = null;
		keyName = EncryptDES(keyName);
		string result;
		if (!PlayerPrefs.HasKey(keyName))
		{
			result = string.Empty;
		}
		else
		{
			src = PlayerPrefs.GetString(keyName);
			string value;
			try
			{
				// DecryptDES catches its own exceptions and returns an empty string, so a stored
				// value that fails to decrypt comes back as empty text rather than reaching this
				// catch.
				src = DecryptDES(src);
				value = src;
			}
			catch (Exception)
			{
				value = string.Empty;
			}
			result = value;
		}
		return result;
	}

	public static string GetString(string keyName, string defValue)
	{
		string src = null;
		keyName = EncryptDES(keyName);
		string result;
		if (!PlayerPrefs.HasKey(keyName))
		{
			result = defValue;
		}
		else
		{
			src = PlayerPrefs.GetString(keyName);
			string value;
			try
			{
				// For the same reason, a value that fails to decrypt yields an empty string here,
				// not defValue.
				src = DecryptDES(src);
				value = src;
			}
			catch (Exception)
			{
				value = defValue;
			}
			result = value;
		}
		return result;
	}

	public static string EncryptDES(string encryptString)
	{
		try
		{
			// Appending the 8-character suffix guarantees at least eight characters for Substring,
			// even when playerUdid is empty or short; a four-character playerUdid contributes its
			// own four plus the suffix's first four.
			string ss = RuntimeServices.op_Addition(GlobalOption.playerUdid, "KEYPAD00");	
			byte[] bytes = Encoding.UTF8.GetBytes(ss.Substring(0, 8));	
			byte[] inArray = Encoding.UTF8.GetBytes(Keys);	
			byte[] bytes2 = Encoding.UTF8.GetBytes(encryptString);	
			DESCryptoServiceProvider dESCryptoServiceProvider = new DESCryptoServiceProvider();	
			MemoryStream memoryStream = new MemoryStream();	
			CryptoStream cryptoStream = new CryptoStream(memoryStream, dESCryptoServiceProvider.CreateEncryptor(bytes, inArray), CryptoStreamMode.Write);	
			cryptoStream.Write(bytes2, 0, bytes2.Length);	
			// FlushFinalBlock writes the padded last block; with the default PKCS7 padding a
			// 3-byte input becomes one 8-byte block, or 12 Base64 characters.
			cryptoStream.FlushFinalBlock();	
			return Convert.ToBase64String(memoryStream.ToArray());
		}
		catch (Exception)
		{
		}
		// On any exception the input is returned unencrypted, so the caller stores plain text.
		return encryptString;
	}

	public static string DecryptDES(string decryptString)
	{
		try
		{
			string ss = RuntimeServices.op_Addition(GlobalOption.playerUdid, "KEYPAD00");
			byte[] bytes = Encoding.UTF8.GetBytes(ss.Substring(0, 8));
			byte[] inArray = Encoding.UTF8.GetBytes(Keys);
			// Text that is not valid Base64 throws here and ends in the empty-string return.
			byte[] buffer = Convert.FromBase64String(decryptString);
			DESCryptoServiceProvider dESCryptoServiceProvider = new DESCryptoServiceProvider();
			MemoryStream memoryStream = new MemoryStream();
			CryptoStream cryptoStream = new CryptoStream(memoryStream, dESCryptoServiceProvider.CreateDecryptor(bytes, inArray), CryptoStreamMode.Write);
			cryptoStream.Write(buffer, 0, buffer.Length);
			cryptoStream.FlushFinalBlock();
			return Encoding.UTF8.GetString(memoryStream.ToArray());
		}
		catch (Exception)
		{
		}
		return string.Empty;
	}
}
