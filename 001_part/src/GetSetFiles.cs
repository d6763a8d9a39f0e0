/*
 * Static helpers that read, write, size and delete text, PNG images and asset bundle bytes, all
 * under Application.persistentDataPath joined with the given name. Errors are caught and logged,
 * and each helper then returns a fallback: an empty string, null, false or a negative size.
 */
using System;
using UnityEngine;
using System.IO;
using UnityScript.Lang;
using Boo.Lang;

[System.Serializable]
public class GetSetFiles : MonoBehaviour
{

	public GetSetFiles() {}
	public static string GetFiles( string fileName  )
	{   
		string text  = string.Empty;
		try
		{
			StreamReader sr = new StreamReader(UnityEngine.Application.persistentDataPath  + "/" + fileName );
			text = sr.ReadToEnd();
			sr.Close();
			sr.Dispose();
			return text;
		}
		catch( Exception e )
		{
   			UnityEngine.Debug.Log( e.Message );
   			return text;
		}
	}
   
	/// <summary>
	/// Reads line by line and keeps the line at zero-based index rowNum, so if the file has fewer
	/// lines the result stays empty. The loop stops once Peek gives no positive value, as it does
	/// at the end of the file.
	/// </summary>
	public static string GetFiles( string fileName , int rowNum  )
	{   
		string text  = string.Empty;
		try
		{
			int count  = 0;
			StreamReader sr = new StreamReader(UnityEngine.Application.persistentDataPath  + "/" + fileName );
			while (sr.Peek() > 0)
			{
				if (count == rowNum)
				{
					text = sr.ReadLine();
				}
				else
				{
					sr.ReadLine();
				}
				count++;
			}
			sr.Close();
			sr.Dispose();
			return text;
		}
		catch( Exception e )
		{
   			UnityEngine.Debug.Log( e.Message );
   			return text;
		}
	}
   
	/// <summary>
	/// A StreamWriter opened on a path overwrites an existing file rather than appending to it.
	/// </summary>
	public static bool SetFiles( string fileName , string fileContent  )
	{
		try
		{
			StreamWriter sw = new StreamWriter(UnityEngine.Application.persistentDataPath  + "/" + fileName );
         
			sw.Write( fileContent );
			sw.Flush();
			sw.Close();
			sw.Dispose();         
			return true;
		}
		catch( Exception e )
		{
   			UnityEngine.Debug.Log( e.Message );
   			return false;
		}
	}
   
	public static Texture2D GetImage( string imgName  )
	{

		try
		{
			byte[] imgData = File.ReadAllBytes(UnityEngine.Application.persistentDataPath  + "/" + imgName);
			// LoadImage resizes the 0x0 texture to the size of the decoded image.
			Texture2D img = new Texture2D(0,0, TextureFormat.ARGB32, false);
			img.LoadImage(imgData);
			return img;
		}
		catch( Exception e )
		{
   			UnityEngine.Debug.Log( e.Message );
   			return null;
		}             
	}
   
	public static bool SetImage( string imgName , Texture2D img  )
	{
		try
		{
			// EncodeToPNG needs a readable texture, and the failure log names the read-write
			// setting and the formats.
			byte[] imgData   = img.EncodeToPNG();
			File.WriteAllBytes(UnityEngine.Application.persistentDataPath  + "/" + imgName , imgData);
			return true;
		}
		catch( Exception e )
		{
   			UnityEngine.Debug.Log( e.Message );
   			UnityEngine.Debug.Log( "Please open the texture read-write property, and the format is need to be \"ARGB 32 bit\" or \"RGB 24 bit\"" );
   			return false;
		}
	}
   
	public static bool SetBundle( string name , WWW bundel  )
	{
		try
		{
			byte[] bundleBytes = bundel.bytes;
			global::System.IO.File.WriteAllBytes(UnityEngine.Application.persistentDataPath  + "/" + name , bundleBytes);
			return true;
		}
		catch( Exception e )
		{
   			UnityEngine.Debug.Log( "保存bundle失败 " + e.Message );
   			return false;
		}
	}
   
	public static AssetBundleCreateRequest GetBundle( object name  )
	{
		try
		{
			byte[] bundelBytes = File.ReadAllBytes(UnityEngine.Application.persistentDataPath + "/" + name);
			// CreateFromMemory returns an async request, so callers must wait for it to finish
			// before using its assetBundle.
			AssetBundleCreateRequest tmpBundle = AssetBundle.CreateFromMemory(bundelBytes);
			return  tmpBundle;
		}
		catch( Exception e )
		{
   			UnityEngine.Debug.Log( "读取bundle失败 " + e.Message );
   			return null;
		}
	}
   
	public static bool CheckFile( string fileName  )
	{
		return global::System.IO.File.Exists(UnityEngine.Application.persistentDataPath  + "/" + fileName);
	}
   
	/// <summary>
	/// Returns the size in bytes, -1 when the file is missing and -2 when reading its info throws.
	/// </summary>
	public static long GetFileSize( string fileName  )
	{
		try
		{
			if (CheckFile(fileName))
			{
				FileInfo tmpFile = new FileInfo(UnityEngine.Application.persistentDataPath  + "/" + fileName);
				return tmpFile.Length;
			}
			else
			{
				return -1;
			}
		}
		catch( Exception )
		{
			return -2;
		}
	}
   
	public static bool Delete( string fileName  )
	{
		try
		{
			// File.Delete does not throw for a missing file, so a true result does not prove that
			// a file existed.
			File.Delete(UnityEngine.Application.persistentDataPath + "/" + fileName);
			return true;
		}
		catch( Exception e )
		{
   			UnityEngine.Debug.Log( e.Message );
   			return false;
		}
   
	}

	public virtual void Main() {}
}
