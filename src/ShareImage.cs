/*
 * Shows the promos overlay, captures the whole screen once rendering ends, saves it as a PNG under
 * persistentDataPath and shares it through an Android ACTION_SEND intent of type image/png. The
 * capture coroutine starts the share coroutine, and the share is skipped in the Editor.
 */
using System.Collections;
using UnityEngine;

public class ShareImage : MonoBehaviour {

    public GameObject promos;
    public void takeScreenShotAndShare()
    {
        StartCoroutine(takeScreenshotAndSave());
    }
    private IEnumerator takeScreenshotAndSave()
    {
        string path = string.Empty;
        promos.SetActive(true);
        // ReadPixels can read the screen only after the frame finishes rendering. The overlay is
        // switched on before the wait so it appears in the captured image.
        yield return new WaitForEndOfFrame();
        promos.SetActive(true);
        // Copies the full screen from its origin into a texture of the same size. Apply uploads
        // the pixels before encoding.
        Texture2D screenImage = new Texture2D(Screen.width, Screen.height);
        screenImage.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        screenImage.Apply();

        promos.SetActive(false);

        byte[] imageBytes = screenImage.EncodeToPNG();
        // The PNG bytes keep the image, so the texture is released at once.
        Destroy(screenImage);

        // CreateDirectory does nothing when the folder exists. The fixed file name is overwritten
        // on each share.
        System.IO.Directory.CreateDirectory(Application.persistentDataPath + "/Bayonet");

        path = Application.persistentDataPath + "/Bayonet/" + "GamePromo.png";
        System.IO.File.WriteAllBytes(path, imageBytes);

        StartCoroutine(shareScreenshot(path));
    }

    private IEnumerator shareScreenshot(string destination)
    {
        string ShareSubject = "RC Spy Drone 2018";
        string shareLink = "Link: https://play.google.com/store/apps/details?id=YOUR_PACKAGE_ID";
        string textToShare = "Download and play top game from PlayStore.";
        Debug.Log(destination);
        // In the Editor only the path is logged.
        if (!Application.isEditor)
        {
            // block to open the file and share it ------------START
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

            AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
            AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + destination);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
           
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), textToShare + shareLink);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), ShareSubject);
            intentObject.Call<AndroidJavaObject>("setType", "image/png");
            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
            currentActivity.Call("startActivity", intentObject);
            // block to open the file and share it ------------END
        }
        // The intent work runs synchronously; this yield only satisfies the iterator.
        yield return null;
    }
}
