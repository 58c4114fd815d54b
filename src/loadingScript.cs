/*
 * Advances a progress slider, shows its percentage, and then loads Gameplay or MainMenu once,
 * choosing by the static isGameplay flag. It applies the saved graphics quality first, and shows a
 * banner unless "ADS" is saved.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class loadingScript : MonoBehaviour {
    public Slider _slider;
    public Text persentText;
    AsyncOperation ops;
    public static bool isGameplay = false;
    private bool iscompleteLoading;

    void Start() {
        iscompleteLoading = false;

        if (!PlayerPrefs.HasKey("ADS")) {
            admob.Admob.Instance().showBannerRelative(admob.AdSize.MediumRectangle, admob.AdPosition.TOP_CENTER, 0, "defaultBanner");
        }
    }

    void loading() {
        QualitySettings.SetQualityLevel(MenuHandler.changeGraphicsLevel);

        if (isGameplay == true) {
            SceneManager.LoadScene("Gameplay", LoadSceneMode.Single);
        } else {
            SceneManager.LoadScene("MainMenu", LoadSceneMode.Single);
        }
    }

    void Update() {
        _slider.value += Time.deltaTime * 10f;
        // For example, a slider value of 0.5 shows "50%".
        persentText.text = (_slider.value * 100).ToString("00") + "%";
        // The flag ensures that loading() runs only once. At 10 per second, a slider starting at 0
        // passes 0.95 after about 0.095 s.
        if (_slider.value > 0.95 && !iscompleteLoading) {
            loading();
            iscompleteLoading = true;
        }
    }
}
