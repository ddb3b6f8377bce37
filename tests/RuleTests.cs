/*
 * Checks the static helpers behind the menu and the puzzle where their inputs reach edge values:
 * install-day and count buckets, store referrer strings, the clamped and wrapping puzzle index,
 * the key=value reader, image aspects, and the JSON round trip of piece data.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;
using UnityEngine;
using Xunit;

/// <summary>The rules the menu and the puzzle rest on, where they can break.</summary>
public class RuleTests : GameTest
{
	[Fact]
	public void DaysAndCountsFallIntoTheirRanges()
	{
		// Each bucket includes its lower bound: 19 falls in "10-20" and 20 in "20-50". Values
		// under 5 are printed as they are, and 500 and above fall in the last bucket.
		Assert.Equal(new[] { "4", "5-9", "10-20", "20-50", "50-100", "100-500", "500-9999" },
			new[] { 4, 5, 19, 20, 99, 499, 500 }.Select(DaysFromInstall.IntToStrRange));
		// With no install day stored, the day count is 0. Storing a day 45 days back gives the
		// 30-60 bucket, and 400 days back gives the top bucket, "day_366".
		Assert.Equal("day_0", DaysFromInstall.GetDaysStr());
		PlayerPrefs.SetInt("InstallDay", DaysFromInstall.GetToday() - 45);
		Assert.Equal("day_30-60", DaysFromInstall.GetDaysStr());
		PlayerPrefs.SetInt("InstallDay", DaysFromInstall.GetToday() - 400);
		Assert.Equal("day_366", DaysFromInstall.GetDaysStr());
	}

	[Fact]
	public void TheReferrerNamesEachParameterOnce()
	{
		string expected = "&referrer=utm_source%3Dtorvotor-app%26utm_medium%3Dpuzzle_free%26utm_content%3DAbout%26utm_term%3Dkids";
		// Both analytics classes must build the same URL-encoded referrer for the same arguments.
		Assert.Equal(expected, GA.GetGooglePlayParamString("About", "kids"));
		Assert.Equal(expected, FBA.GetGooglePlayParamString("About", "kids"));
		// With no arguments, utm_content is left out and utm_term falls back to the current
		// install-day string.
		Assert.Equal("&referrer=utm_source%3Dtorvotor-app%26utm_medium%3Dpuzzle_free%26utm_term%3Dday_0", GA.GetGooglePlayParamString());
	}

	[Fact]
	public void PuzzlesClampTheIndexAndWrapAfterTheLast()
	{
		// An index past the end is clamped to the last animal, and the next animal after the last
		// one wraps to the first.
		Puzzles.CurrentIdx = 20;
		Assert.Equal("rooster", Puzzles.Current);
		Assert.Equal("cat", Puzzles.GetNext());
		Puzzles.CurrentIdx = -1;
		Assert.Equal(0, Puzzles.CurrentIdx);
		// The padded name still selects pig, while an unknown name leaves the current animal as it
		// was.
		Puzzles.Current = " pig ";
		Puzzles.Current = "unicorn";
		Assert.Equal("pig", Puzzles.Current);
	}

	[Fact]
	public void DictionaryReaderSkipsCommentsAndKeepsEqualsInValues()
	{
		// Lines starting with "//", blank lines and lines with no '=' are dropped. Only the first
		// '=' splits, and keys and values are trimmed. An escaped \n becomes a real newline.
		var reader = new DictionaryReader(Encoding.UTF8.GetBytes("// note\nkey = a=b\n\n\tx=1\\n2\nbad\nlast=end"));
		Assert.Equal(new Dictionary<string, string> { { "key", "a=b" }, { "x", "1\n2" }, { "last", "end" } }, reader.ReadDictionary());
		// A value that does not parse as a float drops its whole entry.
		Assert.Equal(new Dictionary<string, float> { { "a", 1.5f } }, new DictionaryReader(Encoding.UTF8.GetBytes("a=1.5\nb=x\n")).ReadDictionaryFloat());
		Assert.Equal(1.333333f, Utils.ImageAspects.Get("cat"));
		// An animal with no aspect entry gets 1.
		Assert.Equal(1f, Utils.ImageAspects.Get("unicorn"));
	}

	[Fact]
	public void APartsJsonReadsBackAsWritten()
	{
		var part = new PuzzlePartInfo(new Color(1, 0, 0, 1), new Vector2(0.1f, 0.2f), new Vector2(0.5f, 0.6f)) { posAway_iPad = new Vector2(-800, 190) };
		var copy = new PuzzlePartInfo();
		copy.LoadFromJson(part.GetJson());
		// Comparing the two objects serialised with their fields included checks every field at
		// once, not only those the test set.
		Assert.Equal(JsonSerializer.Serialize(part, new JsonSerializerOptions { IncludeFields = true }), JsonSerializer.Serialize(copy, new JsonSerializerOptions { IncludeFields = true }));
		using (JsonDocument doc = JsonDocument.Parse(part.GetJson().ToString(2)))
			Assert.Equal(0.2f, doc.RootElement.GetProperty("maskPosLeftBottom").GetProperty("y").GetSingle());
		// ToString(2) indents with two spaces, and whole colour channels are written without a
		// decimal point.
		Assert.Contains("\n  \"maskColor\": {\n    \"r\": 1,", part.GetJson().ToString(2));
	}
}
