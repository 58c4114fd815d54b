/*
 * Builds an Android ACTION_SEND intent through JNI, with plain text as the type and a subject and
 * body, and starts it from Unity's current activity, which opens the system share chooser.
 * AndroidJavaClass needs the Java runtime, so this works only in an Android player.
 */
using UnityEngine;

public class ShareApp : MonoBehaviour {

	string subject = "Download and Play Now RC Spy Drone 2018";
    string body = "https://play.google.com/store/apps/details?id=YOUR_PACKAGE_ID&referrer=utm_source%3Ddrone";
    public void shareText()
    {
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        // The intent setters return the intent itself, so each call's result is discarded and the
        // same object is configured step by step.
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "text/plain");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), body);

        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("startActivity", intentObject);
    }
}
