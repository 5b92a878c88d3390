/*
 * Shows, saves and shares the player's drawing on the end-of-game panel. On each enable it renders
 * the camera into an offscreen 1024x1024 texture. It swaps pixels that exactly match blackColor
 * for bgColor and displays the result in the drawing Image. The texture field is shared, so
 * SaveTextureToFile encodes whatever the most recent CaptureDrawing produced. OnClick routes
 * button strings to panel switches, a text share or a PNG save. The send paths build an Android
 * ACTION_SEND intent through the JNI bridge and start it on the current Unity activity.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.IO;
using System;

public class OverScreen : MonoBehaviour
{
    public GameObject HomePanel;
    public GameObject OverPanel;
    public GameObject GamePanel;
    public Image drawing;
    Texture2D texture;
    public Camera camera;
    public Color blackColor;
    public Color bgColor;

    void Start()
    {

    }

    void OnEnable()
    {
        // The capture must come first because the sprite below is built from the freshly assigned
        // texture, and the previous sprite is destroyed so repeated enables do not accumulate
        // sprites.
        CaptureDrawing();
        Destroy(drawing.sprite);
        // The rect covers the whole 1024x1024 texture, with the pivot at the bottom-left corner
        // and 100 pixels per unit.
        drawing.sprite = Sprite.Create(texture, new Rect(0.0f, 0.0f, texture.width, texture.height), new Vector2(0.0f, 0.0f), 100.0f);
        drawing.gameObject.SetActive(true);
        AdsManager.Instance.ShowBanner();
        AdsManager.Instance.ShowInterstitial();

    }

    void OnDisable()
    {

    }

    void Update()
    {

    }

    /// <summary>
    /// Matching is exact and case-sensitive, and an unrecognised action string does nothing.
    /// </summary>
    public void OnClick(string action)
    {
        switch (action)
        {
            case "CONTINUE":
                OverPanel.SetActive(false);
                GamePanel.SetActive(true);
                break;
            case "SHARE":
                Share();
                break;
            case "HOME":
                OverPanel.SetActive(false);
                HomePanel.SetActive(true);
                break;
            case "SAVE":
                SaveTextureToFile();
                break;
        }
    }

    public void CaptureDrawing()
    {
        // The camera is switched on only for the manual Render call below and switched off again
        // at the end, so it does not keep rendering every frame.
        camera.enabled = true;

        RenderTexture renderTexture = new RenderTexture(1024, 1024, 24);
        camera.targetTexture = renderTexture;

        // Textures are native engine objects that need an explicit Destroy, so the previous
        // capture is released before a new one is allocated.
        Destroy(texture);
        texture = new Texture2D(1024, 1024, TextureFormat.RGB24, false);
        camera.Render();

        // ReadPixels copies from the active render texture, so this assignment has to happen
        // before the read.
        RenderTexture.active = renderTexture;

        texture.ReadPixels(new Rect(0, 0, 1024, 1024), 0, 0);

        Color[] pixels = texture.GetPixels();

        for (int i = 0; i < pixels.Length; i++)
        {
            // Color.Equals compares r, g, b and a exactly, and an RGB24 read-back has alpha 1, so
            // a pixel is replaced only when blackColor also has alpha 1 and identical channels.
            if (pixels[i].Equals(blackColor))
            {
                pixels[i] = bgColor;
            }
        }

        texture.SetPixels(pixels);
        // Apply uploads the edited pixel array to the GPU, without which the sprite would not show
        // the replacements.
        texture.Apply();

        // The camera and the global active target are detached before the render texture is
        // destroyed, so neither refers to a released texture.
        camera.targetTexture = null;
        RenderTexture.active = null;

        Destroy(renderTexture);


        camera.enabled = false;
    }

    void SaveTextureToFile()
    {
        // The name has one-second resolution, so two saves within the same second write to the
        // same file.
        string fileName = string.Format("dr_{0}.png", DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));

        byte[] dataToSave = texture.EncodeToPNG();
        string destination = Path.Combine(Application.persistentDataPath, fileName);
        File.WriteAllBytes(destination, dataToSave);

        // In the editor the PNG is still written, but no intent is started.
        if (!Application.isEditor)
        {
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

            AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
            AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + destination);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
            // The text extra carries a store link built from the app's bundle identifier,
            // alongside the PNG as the stream extra.
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "market://details?id=" + Application.identifier);
            intentObject.Call<AndroidJavaObject>("setType", "image/png");
            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
            currentActivity.Call("startActivity", intentObject);
        }


    }

    /// <summary>
    /// Sends a plain-text intent holding only a subject and the store link, with no image attached.
    /// </summary>
    public void Share()
    {

        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "text/plain");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "Download " + Application.productName);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "market://details?id=" + Application.identifier);
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("startActivity", intentObject);
    }

    public IEnumerator ShareScreenshot()
    {
        // Waiting for the end of the frame lets ReadPixels read the fully rendered screen, and the
        // texture matches the current screen size.
        yield return new WaitForEndOfFrame();
        Texture2D ss = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
        ss.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        ss.Apply();

        byte[] dataToSave = ss.EncodeToPNG();
        string destination = Path.Combine(Application.persistentDataPath,
                                  DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".png");
        File.WriteAllBytes(destination, dataToSave);

        if (!Application.isEditor)
        {
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

            AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
            AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + destination);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "Download " + Application.productName);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "market://details?id=" + Application.identifier);
            intentObject.Call<AndroidJavaObject>("setType", "image/png");
            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
            currentActivity.Call("startActivity", intentObject);
        }
    }
}
