/*
 * Computes a table-driven CRC32 checksum of a string. It rebuilds the 256-entry lookup table on
 * every call, then returns the 32-bit result widened to a long, so the value is never negative.
 */
using System;
using System.Security.Cryptography;
using UnityEngine;

[Serializable]
public class CRC32
{
	[NonSerialized]
	private static ulong[] Crc32Table;

	private static void CreateCRC32Table()
	{
		ulong temp = (ulong)0;
		Crc32Table = new ulong[256];
		for (ulong i = (ulong)0; i < 256; i++)
		{
			temp = i;
			for (int j = 8; j > 0; j--)
			{
				if ((temp & 1) == 1)
				{
					temp = (temp >> 1) ^ 3988292384;
				}
				else
				{
					temp >>= 1;
				}
			}
			Crc32Table[(int)i] = temp;
		}
	}

	public static long GetCRC32(string sInputString)
	{
		CreateCRC32Table();

		ulong temp2 = 4294967295;
		for (int i = 0; i < sInputString.Length; i++)
		{
			// Only the low 8 bits of each char are hashed, so a character above 255 gives the same
			// result as its low byte.
			byte temp3 = (byte)sInputString[i];
			temp2 = (temp2 >> 8) ^ Crc32Table[(temp2 & 255) ^ temp3];
		}
		return (long)(temp2 ^ 4294967295);
	}
}
