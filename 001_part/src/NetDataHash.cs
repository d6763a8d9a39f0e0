/*
 * Holds one parsed network response with its raw text, validity flag and error.
 */
using System;
using System.Collections;

[Serializable]
public class NetDataHash
{
	public Hashtable hash;
	public bool isValid;
	public string rawData;
	public string error;
}
