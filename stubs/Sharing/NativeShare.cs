// Stand-in for the platform's share sheet (a device feature): the shared text and image are only
// logged.
using UnityEngine;

public class NativeShare
{
	public static void Share(string text, string imagePath)
	{
		Debug.Log("NativeShare: sharing \"" + text + "\" with image " + imagePath);
	}
}
