/*
 * Parses a JSON string into nested Hashtables and UnityScript arrays in one pass over its
 * characters, storing every value as a string. A stack holds the parent containers, while retVal
 * and array track the current object or array.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class JSON : MonoBehaviour {

	/// <summary>
	/// 用软件自带的解析器解析json 产生一个hashtable
	/// </summary>
	/// <param name='json'>
	/// 待解析的字符串
	/// </param>
	public static   Hashtable ParseJSON(string json){

		var retVal = new Hashtable();
		var stack = new Stack();
		UnityScript.Lang.Array array = null;
		var QUOTE = '"';
		// Quote characters toggle string mode; a backslash escape inside a string is decoded.
		var inString = false;
		// Set when a quoted string has just closed, so that an empty string is still stored at the
		// next comma or closing bracket.
		var inProp = false;
		var stringBuffer = "";
		// True while the current container is array rather than retVal.
		var inverted = false;
		var prop = "";
		json = json.Trim();
		
		// Starting at 1 and stopping before the last character skips the outer braces. Example:
		// {"k":"v"} buffers k, moves it to prop at ':', buffers v, and the step after the loop
		// stores retVal["k"] = "v".
		for (var i = 1; i < json.Length - 1; i++) {
			
			var c = json[i];

			if (c == QUOTE) {
				if (inString) {
					inString = false;
					inProp = true;
				} else {
					inString = true;
					stringBuffer = "";
				}
			} else if (inString) {
				if (c == '\\') {
					c = json[++i];
					if (c == 'u') {
						// The four characters after u are read as hex, and i moves past them.
						c = (char)Convert.ToInt32(json.Substring(i + 1, 4), 16);
						i += 4;
					} else if (c == 'n') c = '\n';
					else if (c == 't') c = '\t';
					else if (c == 'r') c = '\r';
					else if (c == 'b') c = '\b';
					else if (c == 'f') c = '\f';
				}
				stringBuffer += c;
			} else if (char.IsWhiteSpace(c)) {
			} else if (c == '{') {
				if (inverted) {
					retVal = new Hashtable();
					array[array.length] = retVal;
					stack.Push(array);
					inverted = false;
				} else {
					// A nested object is stored under the pending key, and the parent is pushed so
					// the closing brace can restore it.
					retVal[prop] = new Hashtable();
					stack.Push(retVal);
					retVal = (Hashtable)retVal[prop];
					prop = "";
				}
			} else if (c == '[') {
				if (inverted) {
					array[array.length] = new UnityScript.Lang.Array();
					stack.Push(array);
					array = (UnityScript.Lang.Array)array[array.length - 1];
				} else {
					array = new UnityScript.Lang.Array();
					stack.Push(retVal);
					retVal[prop] = array;
					prop = "";
				}
				inverted = true;
			} else if (c == ']' || c == '}') {
				// Any pending value is flushed into the current container before the parent is
				// popped.
				if (inProp || !String.IsNullOrEmpty(stringBuffer)) {
					if (inverted) {
						array.Push(stringBuffer);
					} else {
						retVal[prop] = stringBuffer;
						prop = "";
					}
					inProp = false;
					stringBuffer = "";
				}
				var o = stack.Pop();

				if (o is Hashtable) {
					retVal = (Hashtable)o;
					inverted = false;
				} else {
					array = (UnityScript.Lang.Array)o;
					inverted = true;
				}
			} else if (c == ':') {
				prop = stringBuffer;
				inProp = false;
				stringBuffer = "";
			} else if (c == ',') {
				if (inProp || !String.IsNullOrEmpty(stringBuffer)) {
					if (inverted) {
						array.Push(stringBuffer);
					} else {
						retVal[prop] = stringBuffer;
						prop = "";
					}
					inProp = false;
					stringBuffer = "";
				}
			} else{
				// Unquoted text such as numbers, true or null is buffered one character at a time
				// and stored as a string.
				stringBuffer += c;
			}
		}

		if (inProp || !String.IsNullOrEmpty(stringBuffer)) {
			if (inverted) {
				array.Push(stringBuffer);
			} else {
				retVal[prop] = stringBuffer;
				prop = "";
			}
			inProp = false;
		}

		return retVal;
	}

}
