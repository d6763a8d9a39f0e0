/*
 * Checks how WWWFormSec signs a request. The fields are sorted and joined as key=value pairs with
 * &, then the token's characters at odd positions are appended. The CRC32 of that text, in
 * lowercase hex, is added as sign. Fields decodes a form body back into a dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

public class SignedRequestTests
{
	static Dictionary<string, string> Fields(WWWForm form)
	{
		return Encoding.UTF8.GetString(form.data).Split('&').Select(p => p.Split('='))
			.ToDictionary(kv => Uri.UnescapeDataString(kv[0]), kv => Uri.UnescapeDataString(kv[1]));
	}

	[Fact]
	public void SignCoversTheSortedFieldsThenTheTokensOddCharacters()
	{
		// This is the standard CRC-32 check value for 123456789.
		Assert.Equal(0xcbf43926L, CRC32.GetCRC32("123456789"));
		var form = new WWWFormSec();
		form.AddField("uid", "u1");
		form.AddField("a", 9);
		form.AddField("token", "t0k3n9");
		form.CRC32Encrypt();
		// The characters of t0k3n9 at indices 1, 3 and 5 give 039.
		Assert.Equal(CRC32.GetCRC32("a=9&token=t0k3n9&uid=u1" + "039").ToString("x"), Fields(form.myForm)["sign"]);
	}

	[Fact]
	public void AFormWithNoFieldsSignsTheDefaultTokensCharactersAlone()
	{
		var form = new WWWFormSec();
		form.CRC32Encrypt();
		// With no fields, the sign covers only a fixed string.
		Assert.Equal(CRC32.GetCRC32("INTKNPAEODR").ToString("x"), Fields(form.myForm)["sign"]);
	}
}
