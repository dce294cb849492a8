using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// One class, so the tests run one at a time: GetImage keeps its state in statics.
public class GetImageTests
{
	// Each test starts as a game does, on GetImage's statics as they first stood.
	static readonly FieldInfo[] fields = typeof(GetImage).GetFields(BindingFlags.NonPublic | BindingFlags.Static);
	static readonly object[] start = fields.Select(field => field.GetValue(null)).ToArray();
	static readonly string dir = Directory.CreateTempSubdirectory().FullName + "/";

	public GetImageTests()
	{
		for (int i = 0; i < fields.Length; i++)
			fields[i].SetValue(null, start[i]);
	}

	// Writes a temp file and gives its file URL; a null text writes nothing.
	static string Url(string file, string text = "png")
	{
		if (text != null)
			File.WriteAllText(dir + file, text);
		return new Uri(dir + file).AbsoluteUri;
	}

	// A list of games, each with a picture but "Missing".
	static string List(params string[] names)
	{
		return Url(string.Concat(names) + ".json", "[" + string.Join(",", names.Select(name => "{\"name\":\"" + name
			+ "\",\"link\":\"https://store/" + name + "\",\"platform\":\"Android\",\"pic\":\""
			+ Url(name + ".png", name == "Missing" ? null : "png") + "\",\"live\":1}")) + "]");
	}

	// Shows a banner and gives the name of its game, checking that its link is that same game's.
	static string Show(GameObject popUp)
	{
		string link = null;
		Assert.True(GetImage.RenderPopUpObject(popUp, ref link));
		Assert.Equal(Path.GetFileName(link), Path.GetFileNameWithoutExtension(popUp.renderer.material.mainTexture.name));
		return Path.GetFileName(link);
	}

	[Fact]
	public void InitJsonParsesAListWithAnotherGame()
	{
		Assert.True(GetImage.InitJson(List("Me", "A"), "Me"));
		Assert.True(GetImage.JsonParsed);
	}

	[Fact]
	public void InitJsonFailsWithNothingToShow()
	{
		Assert.False(GetImage.InitJson(Url("none.json", null), "Me"));
		Assert.False(GetImage.InitJson(Url("bad.json", "not json"), "Me"));
		Assert.False(GetImage.InitJson(Url("empty.json", "[]"), "Me"));
		Assert.False(GetImage.InitJson(List("Me"), "Me"));
		Assert.False(GetImage.JsonParsed);
		GetImage.InitImages();
		Assert.False(GetImage.IsDone);
	}

	[Fact]
	public void GetRandomDataGivesAnotherGame()
	{
		Assert.Null(GetImage.GetRandomData("Me"));
		GetImage.InitJson(List("Me", "A"), "Me");
		GameData data = GetImage.GetRandomData("Me");
		Assert.Equal(new object[] { "A", "https://store/A", "Android", Url("A.png"), (sbyte)1 },
			new object[] { data.Name, data.Link, data.Platform, data.PictureUrl, data.Live });
		Assert.Equal("Name: A, Google Play Adress: https://store/A", data.ToString());
	}

	[Fact]
	public void InitImagesFetchesEveryPicture()
	{
		GetImage.InitJson(List("A", "Me"), "Me");
		GetImage.InitImages();
		Assert.True(GetImage.IsDone);
		Assert.Equal("A", Show(new GameObject()));
	}

	[Fact]
	public void InitImagesFailsOnAMissingPicture()
	{
		GetImage.InitJson(List("Me", "A", "Missing"), "Me");
		GetImage.InitImages();
		Assert.False(GetImage.IsDone);
	}

	[Fact]
	public void RenderPopUpObjectShowsOtherGamesNeverTwiceInARow()
	{
		string link = null, last = null;
		Assert.False(GetImage.RenderPopUpObject(new GameObject(), ref link));
		GetImage.InitJson(List("A", "Me", "B", "C"), "Me");
		GetImage.InitImages();
		Assert.False(GetImage.RenderPopUpObject(null, ref link));
		for (int i = 0; i < 50; i++)
		{
			string shown = Show(new GameObject());
			Assert.NotEqual("Me", shown);
			Assert.NotEqual(last, shown);
			last = shown;
		}
	}

	[Fact]
	public void RenderPopUpObjectMayShowTheFirstGameFirst()
	{
		string shown = null;
		for (int i = 0; i < 50 && shown != "A"; i++)
		{
			new GetImageTests();
			GetImage.InitJson(List("A", "Me", "B", "C"), "Me");
			GetImage.InitImages();
			shown = Show(new GameObject());
		}
		Assert.Equal("A", shown);
	}
}
