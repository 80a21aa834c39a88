/*
 * TakePhoto levels the parent, writes the score, renders the camera into a new 482-pixel square
 * render texture, then hides itself. MakePhoto returns null until a photo is taken. On its first
 * call it copies the pixels into photo and frees the render texture. Later calls return the same
 * texture.
 */
using UnityEngine;

public class ScreenshotCamera : MonoBehaviour {

    [SerializeField]
    Texture2D photo;
    [SerializeField]
    TextMesh score,scoreShadow;
    [SerializeField]
    Camera cam;
    RenderTexture rt;
    bool photoTaked,photoMaked;
    public void TakePhoto() {
        transform.parent.up = Vector3.up;
        this.score.text = ScoreScript.score.ToString();
        this.scoreShadow.text = ScoreScript.score.ToString();
        rt = new RenderTexture(482, 482, 24);
        cam.targetTexture = rt;
        cam.Render();
        photoTaked = true;
        photoMaked = false;
        this.gameObject.SetActive(false);
    }
    public Texture2D MakePhoto()
    {
        if (photoTaked == false) return null;
        if (photoMaked == false)
        {
            // Read the rendered Render Texture into the photo texture.
            RenderTexture.active = rt;
            // The 482-pixel square lands at offset 15, covering rows and columns 15 to 496 of
            // photo.
            photo.ReadPixels(new Rect(0, 0, 482, 482), 15, 15);
            photo.Apply();

            // Detach the Render Texture from the camera and the active target, and free it.
            cam.targetTexture = null;
            RenderTexture.active = null;
            Destroy(rt);
            rt = null;
            photoMaked = true;
        }
        this.gameObject.SetActive(false);
        return photo;
    }


}
