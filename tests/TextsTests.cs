using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// J28: texts by id, HTML character codes, file streams.
public class TextsTests
{
	[Fact]
	public void ReturnTextGivesTheTextOfItsIdForEnglishOnly()
	{
		string lang = GameData.languageSelected;
		try
		{
			GameData.languageSelected = "en";
			Assert.StartsWith("Pick Helmets", LanguageModule.returnText(2));
			Assert.Throws<ArgumentOutOfRangeException>(() => LanguageModule.returnText(115));
			GameData.languageSelected = "de";
			Assert.Equal("", LanguageModule.returnText(2));
		}
		finally
		{
			GameData.languageSelected = lang;
		}
	}

	[Fact]
	public void DecodeHtmlCharsReplacesCodes()
	{
		Assert.Equal("AAB", "A&#x41;B".DecodeHtmlChars());
	}

	[Fact]
	public void StreamsWriteThenReadRoundTrips()
	{
		string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
		Streams.Write(path, "line 1\nline 2");
		Assert.Equal("line 1\nline 2", Streams.Read(path));
		File.Delete(path);
	}
}
