using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class firstloading : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine("first_Loading");
    }

    /// <summary>
    /// Holds the splash screen for two seconds of scaled time before the menu.
    /// </summary>
    IEnumerator first_Loading()
    {
        yield return new WaitForSeconds(2f);

        // Loads by name; the scene must be in build settings.
        SceneManager.LoadScene("MainMenu");
    }
}
