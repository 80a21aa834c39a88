/*
 * The crash photo and its sharing. TakeScreenShoot (started by PlayerScript at a crash) has the
 * scene's ScreenshotCamera take the photo a frame later; that camera hides itself, so it is kept
 * here rather than searched for. Share saves the photo as a PNG and, once it is saved, hands it to
 * the platform's share sheet with the score and best.
 */
using System.Collections;
using UnityEngine;

public class GeneralSharing : MonoBehaviour {
	static ScreenshotCamera shotCamera;

	[SerializeField]
	ScreenshotCamera screenshotCamera;
	string path;

	void Awake() {
		shotCamera = screenshotCamera;
	}

	public static IEnumerator TakeScreenShoot() {
		yield return null;
		if (shotCamera != null) {
			shotCamera.gameObject.SetActive(true);
			shotCamera.TakePhoto();
		}
	}

	public void Share() {
		Texture2D photo = shotCamera.MakePhoto();
		if (photo == null) {
			// No crash photo in this run (e.g. a fall into the water): take one now.
			shotCamera.gameObject.SetActive(true);
			shotCamera.TakePhoto();
			photo = shotCamera.MakePhoto();
		}
		path = System.IO.Path.Combine(Application.persistentDataPath, "share.png");
		System.IO.File.WriteAllBytes(path, photo.EncodeToPNG());
		ScreenshotHandler.ImageFinishedSaving -= ImageSaved;
		ScreenshotHandler.ImageFinishedSaving += ImageSaved;
		StartCoroutine(ScreenshotHandler.SaveExisting(path, true));
	}

	void ImageSaved() {
		ScreenshotHandler.ImageFinishedSaving -= ImageSaved;
		bool newBest = ScoreScript.score > 0 && ScoreScript.score == ScoreScript.best;
		string[] s = StaticVars.allStrings;
		int p = Languages.STARTPOINT;
		// "I had score {0} ... and my best {1} {2}": {1} is "is" on a new best, "was" otherwise.
		NativeShare.Share(string.Format(s[p], ScoreScript.score, newBest ? s[p + 2] : s[p + 1], ScoreScript.best), path);
	}
}
