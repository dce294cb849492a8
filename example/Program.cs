// The start: plays Unity's part, calling GetImage as a game's own script would.
// Arguments: the ad list's URL and the running game's name.
using System;
using UnityEngine;

string jsonUrl = args[0], gameName = args[1];
if (!GetImage.InitJson(jsonUrl, gameName))
{
	Console.WriteLine("Nothing to show.");
	return;
}
GetImage.InitImages();
Console.WriteLine(GetImage.GetRandomData(gameName));
GameObject popUpObject = new GameObject();
for (int i = 0; i < 3; i++)
{
	string link = null;
	if (GetImage.RenderPopUpObject(popUpObject, ref link))
		Console.WriteLine("Banner: " + popUpObject.renderer.material.mainTexture.name + ", link: " + link);
	else
		Console.WriteLine("Nothing shown.");
}
