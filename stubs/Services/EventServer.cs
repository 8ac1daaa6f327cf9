// Stand-in for the game's event server (the current event and its banner), which can't be had
// here: it answers from the folder that the address names, taken from the game's folder when it
// is relative (the build copies data/ there): banner.png, the banner's image, and link.txt, the
// address the banner opens. Each answer comes a frame after the request, as over the network; a
// missing or broken banner answers with an error.
using System;
using System.Collections;
using System.IO;
using UnityEngine;

public static class EventServer
{
	public static IEnumerator query(string address, Action onAnswer)
	{
		yield return null;
		onAnswer();
	}

	public static IEnumerator loadBanner(string address, Action<Texture2D, string> onLoaded, Action<string> onFailed)
	{
		yield return null;
		string folder = Path.Combine(AppContext.BaseDirectory, address);
		string image = Path.Combine(folder, "banner.png"), link = Path.Combine(folder, "link.txt");
		Texture2D texture = new Texture2D(0, 0);
		if (!File.Exists(image) || !File.Exists(link) || !texture.LoadImage(File.ReadAllBytes(image)))
			onFailed("no banner at " + folder);
		else
			onLoaded(texture, File.ReadAllText(link).Trim());
	}
}
