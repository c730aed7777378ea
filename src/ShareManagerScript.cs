/*
 * Captures a RenderTexture into a PNG in the temporary cache and can load such a file back into a
 * UI Image as a sprite. It also hands the last saved file to the native share sheet. Screenshot
 * records the path in filePath, which NativeShare then uses, so Screenshot must run before
 * sharing.
 */
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine;
using System.IO;

public class ShareManagerScript : MonoBehaviour
{
    bool debugMode;
    public Camera screenShotCameraPose;
    public Camera screenShotCameraShare;
    public RenderTexture screenshotTexturePose;
    public RenderTexture polishedScreenshotTexture;
    public Image polishedImageHolderPosepage;
    public Image polishedImageHolder;
    public UnityEvent onPosePageScreenShot;
    public UnityEvent onEndGameScreenShot;


    string nativeTitle = string.Empty;
    string nativeDesc = string.Empty;


    string filePath;
    public string Screenshot(RenderTexture texture)
    {
        Texture2D screenshot = new Texture2D(texture.width, texture.height, TextureFormat.RGB24, false);
        RenderTexture.active = texture;
        screenshot.ReadPixels(new Rect(0, 0, texture.width, texture.height), 0, 0);
        screenshot.Apply();
        var encodedPng = screenshot.EncodeToPNG();
        // Every capture writes the same file name, so each new screenshot replaces the previous
        // one.
        filePath = Path.Combine(Application.temporaryCachePath, "shared img.png");
        System.IO.File.WriteAllBytes(filePath, encodedPng);
        Destroy(screenshot);

        return filePath;
    }
    public void SetScreenShotImage(Image targetImageSlot, string imagePath )
    {
        Debug.Log(imagePath);
        byte[] imgByte = File.ReadAllBytes(imagePath);
        // LoadImage replaces the 1x1 size with the decoded image's dimensions.
        var tex = new Texture2D(1, 1);
        tex.LoadImage(imgByte);

        if (targetImageSlot != null)
        {
            targetImageSlot.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            targetImageSlot.preserveAspect = true;
        }
    }
    public void NativeShare()
    {
        new NativeShare()
         .AddFile(filePath)
         .Share();

        AnalyticsTrigger.ShareButton();
    }
}
