/*
 * Unit tests for the SDK helpers. Each test calls a static member or a freshly built object and
 * checks its output. They cover field validation, the request token form, stored-account
 * encryption, platform URL rotation, special pack parsing, the JSON reader and language lookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using GARVONO;
using UnityEngine;
using Xunit;

public class SdkTests
{
	public SdkTests() { Game.Reset(); }

	[Fact]
	public void AuthenticationChecksEachField()
	{
		JALMEVIOAuthentication auth = new JALMEVIOAuthentication();
		Assert.Equal(JALMEVIOAuthenState.OK, auth.CheckUserName("player_01"));
		Assert.Equal(JALMEVIOAuthenState.OK, auth.CheckPassword("secret123"));
		Assert.Equal(JALMEVIOAuthenState.OK, auth.CheckEmail("player@example.com"));
		Assert.Equal(JALMEVIOAuthenState.EMPTY, auth.CheckUserName(""));
		Assert.Equal(JALMEVIOAuthenState.EMPTY, auth.CheckPassword(""));
		Assert.Equal(JALMEVIOAuthenState.EMPTY, auth.CheckEmail(""));
		// A seven-character password is refused on length, while the nine characters of secret123
		// pass.
		Assert.Equal(JALMEVIOAuthenState.NOT_MATCH_LENGTH, auth.CheckPassword("1234567"));
		// A domain with no dot fails the format check.
		Assert.Equal(JALMEVIOAuthenState.WRONG_EMAIL_FORMAT, auth.CheckEmail("user@example"));
	}

	[Fact]
	public void RequestTokenHashesItsKeysAndStoredAccountsDecrypt()
	{
		JALMEVIOCryptoEncoder encoder = new JALMEVIOCryptoEncoder();
		JALMEVIODataObject data = new GameObject("GARVONO").AddComponent<JALMEVIODataObject>();
		data.JALMEVIOGameID = "18";
		// Both overloads must build the same form: one reads the game ID from the data object, and
		// the other takes it as a string.
		foreach (WWWForm form in new[] { encoder.GetJALMEVIOToken("th", "TH", data), encoder.GetJALMEVIOToken("th", "TH", "18") })
		{
			Dictionary<string, string> f = form.fields;
			Assert.Equal(new[] { "s1", "s2", "s3", "lang", "country_id", "game_id" }, f.Keys.ToArray());
			Assert.Equal(new[] { "th", "TH", "18" }, new[] { f["lang"], f["country_id"], f["game_id"] });
			string s1 = f["s1"], s3 = f["s3"];
			Assert.InRange(s1.Length, 15, 20);
			int half = s3.Length / 2;
			// The test rebuilds s2 from s1 and s3, starting by rotating s3 at its middle, one
			// place further when half is odd. For a 10-character s3, half is 5, so it becomes
			// s3[6..] + s3[..6]. For 8 characters, it becomes s3[4..] + s3[..4].
			string rotated = half % 2 == 0 ? s3.Substring(half) + s3.Substring(0, half) : s3.Substring(half + 1) + s3.Substring(0, half + 1);
			// Next comes SHA-256 over s1, the rotated s3 and s1 reversed, written as lowercase
			// hex. The MD5 of that hex text must equal s2.
			string sha = Hex(SHA256.HashData(Encoding.UTF8.GetBytes(s1 + rotated + new string(s1.Reverse().ToArray()))));
			Assert.Equal(Hex(MD5.HashData(Encoding.UTF8.GetBytes(sha))), f["s2"]);
		}
		// Decrypt must read back what OldEncrypt wrote.
		Assert.Equal("player@example.com", encoder.Decrypt(encoder.OldEncrypt("player@example.com")));
	}

	private static string Hex(byte[] bytes) { return string.Concat(bytes.Select(b => b.ToString("x2"))); }

	[Fact]
	public void PlatformUrlCyclesThroughThreeServers()
	{
		Assert.Equal("https://api1.platform.example", EvraNexAPIClient.USING_PLATFORM_URL);
		// TryNextPlatformURL returns true while it moves on to the next of three URLs, and false
		// when it wraps back to the first.
		Assert.True(EvraNexAPIClient.TryNextPlatformURL());
		Assert.Equal("https://api2.platform.example", EvraNexAPIClient.USING_PLATFORM_URL);
		Assert.True(EvraNexAPIClient.TryNextPlatformURL());
		Assert.Equal("https://api3.platform.example", EvraNexAPIClient.USING_PLATFORM_URL);
		Assert.False(EvraNexAPIClient.TryNextPlatformURL());
		Assert.Equal("https://api1.platform.example", EvraNexAPIClient.USING_PLATFORM_URL);
		EvraNexAPIClient.ChangeToTestServer();
		Assert.Equal(EvraNexAPIClient.MODIFY_BASE_TESTSERVER_URL, EvraNexAPIClient.USING_PLATFORM_URL);
		EvraNexAPIClient.ChangeToProduction();
		Assert.Equal("https://api1.platform.example", EvraNexAPIClient.USING_PLATFORM_URL);
	}

	[Fact]
	public void SpecialPackParsesServerItems()
	{
		List<object> packs = (List<object>)((Dictionary<string, object>)Json.Deserialize(
			"{\"data\":[{\"specialPack_item\":{\"icon_number\":12,\"background\":1,\"url\":\"https://pack.example/1\",\"product_id\":\"stone_100\",\"redirect\":1}}," +
			"{\"specialPack_item\":{\"icon_number\":0,\"product_id\":\"stone_300\",\"redirect\":2}}]}"))["data"];
		foreach (object pack in packs) JALMEVIOSpecialPack.Add((Dictionary<string, object>)pack);

		JALMEVIOSpecialPack first = JALMEVIOSpecialPack.SpecialPackList["stone_100"];
		// Json delivers whole numbers as long, yet the pack exposes icon_number and background as
		// int. Redirect values 1 and 2 come out as Home and Present.
		Assert.Equal(new object[] { 12, 1, "https://pack.example/1", (int)JALMEVIOSpecialPack.ERedirect.Home },
			new object[] { first.icon_number, first.background, first.url, first.redirect });
		// A pack with no url gets an empty string.
		Assert.Equal(string.Empty, JALMEVIOSpecialPack.SpecialPackList["stone_300"].url);
		Assert.Equal((int)JALMEVIOSpecialPack.ERedirect.Present, JALMEVIOSpecialPack.SpecialPackList["stone_300"].redirect);
		JALMEVIOSpecialPack.Clear();
		Assert.Empty(JALMEVIOSpecialPack.SpecialPackList);
	}

	[Fact]
	public void JsonReadsNumbersAndRefusesText()
	{
		Dictionary<string, object> json = (Dictionary<string, object>)Json.Deserialize("{\"a\":1,\"b\":1.5,\"c\":[true,null]}");
		Assert.Equal(1L, json["a"]);
		Assert.Equal(1.5, json["b"]);
		Assert.Equal(new List<object> { true, null }, json["c"]);
		// Text that is not JSON yields null rather than an exception.
		Assert.Null(Json.Deserialize("error,bad_request"));
	}

	[Fact]
	public void GetLangMapsTheDeviceLanguage()
	{
		PlayerPrefs.SetString("lang", "th");
		Assert.Equal("th", JALMEVIOFullBokkoUtils.GetLang());
		PlayerPrefs.SetString("lang", "jp");
		// A stored code other than th, here jp, is read as en.
		Assert.Equal("en", JALMEVIOFullBokkoUtils.GetLang());
		PlayerPrefs.DeleteKey("lang");
		Application.systemLanguage = SystemLanguage.English;
		Assert.Equal("en", JALMEVIOFullBokkoUtils.GetLang());
		// English from the device gives en without storing it. French is stored as en, even though
		// the locale reads fr.
		Assert.False(PlayerPrefs.HasKey("lang"));
		Application.systemLanguage = SystemLanguage.French;
		Assert.Equal("fr", JALMEVIOUtilities.GetLocaleLanguages());
		Assert.Equal("en", JALMEVIOFullBokkoUtils.GetLang());
		Assert.Equal("en", PlayerPrefs.GetString("lang"));
	}
}
