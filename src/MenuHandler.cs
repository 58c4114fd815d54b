/*
 * Runs the main menu scene. Start restores the saved money, the highest unlocked level and the
 * chosen drone from PlayerPrefs, then rebuilds the level grid and the graphics and control buttons
 * from them. Update sends Escape to whichever panel is open and keeps the shop's drone carousel
 * matched to the static _droneCounter, which the arrow buttons and swipTesting's swipes also
 * change. Panel switches go through waitForTransection, which plays the Animator "active" out and
 * in before waitForDroneOn shows or hides the 3D drone and logo. Purchases take money from the
 * "money" key and write the unlock keys that drone_two to drone_four check every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;
using admob;

public class MenuHandler : MonoBehaviour
{
    /// <summary>
    /// Start sets this to levelUnlocks / 30 so the level list scrolls toward the current level; for
    /// example 15 unlocked gives 0.5.
    /// </summary>
    public Scrollbar scrollbar_horizontal;


    [Header("Menu Animation Array")]
    [Space(3)]
    public Animator Anim;
    public GameObject Drone_LOGO;

    /// <summary>
    /// Only 0 and 2 are set or recognised here. The field is static, so the choice survives
    /// reloading the menu scene.
    /// </summary>
    public static int changeGraphicsLevel;

    [Separator("Level Handler")]
    [Header("Level Handle System")]
    [Space(3)]
    public Sprite[] levelBtnSprite;


    /// <summary>
    /// When true at Start, the menu opens straight on the level selection panel with the logo
    /// hidden. Nothing in this class sets it.
    /// </summary>
    public static bool isLevelPanelActive = false;

    /// <summary>
    /// Indexed by level number from 0. lockLevel is read with the same index, so it must be at
    /// least as long as the range of unlocked levels.
    /// </summary>
    public Button[] level_btn;
    public GameObject[] lockLevel;
    /// <summary>
    /// Marker placed over the next locked level's button.
    /// </summary>
    public GameObject NotLock;

    /// <summary>
    /// Popup opened by lockButton that offers to buy the next level for 5000.
    /// </summary>
    public GameObject unlockLevelPanel; 
    public GameObject not_enought;


    [Separator("Drone Selection Handler")]
    [Header("Shop Handler")]
    [Space(3)]
    [Header("Drone Object Handler")]
    public GameObject Drone;

    /// <summary>
    /// Shop carousel models, indexed by _droneCounter from 0 to 3. selectedDronePos uses the same
    /// index for the point that Drone slides to.
    /// </summary>
    public GameObject[] drones;
    /// <summary>
    /// Static index of the drone shown in the shop. LeftClick, RightClick and swipTesting change
    /// it, and Update clamps it to 0..3 only while the shop is open.
    /// </summary>
    public static int _droneCounter;
    public int _droneCount;
    public GameObject _buyBtn;
    public GameObject purchaseObj;

    public Text purchase_text;
    /// <summary>
    /// False only while the shop is open. Update clamps the counter and toggles the arrows only in
    /// that state.
    /// </summary>
    public bool isNextDrone;
    public Text _currMoney_text;
    public GameObject Not_enough_money;
    public GameObject LockImage;

    /// <summary>
    /// Index of the last owned drone that was displayed. Locked drones leave it unchanged, so
    /// OnSelectDrone saves the previous owned drone when a locked one is showing.
    /// </summary>
    public int droneSelectionCounter_handler;

    public Transform[] selectedDronePos;
    public GameObject[] droneSelectionBtn;

    [Separator("Menu Panels")]
    [Header("All Menu Panel Handler")]
    [Space(3)]
    public GameObject MenuPanel;
    public GameObject SettingPanel;
    public GameObject check_joystick_panel;
    public GameObject LevelSelectionPanel;
    public GameObject shopPanel;
    public GameObject IAPpanel;
    public GameObject MoreGamePanel;
    public GameObject QuitPanel;

    [Separator("Setting Panel")]
    [Header("Setting Handler")]
    [Space(3)]
    public Slider valume_handler_slider;
    public Button[] _graphics_selected_btn;
    public GameObject[] graphicsBtn;

    [Space(3)]
    [Header("Control Handler")]
    [Space(5)]
    public static int Control_Int;
    public Button[] control_btn;
    public Text Control_Text;

    /// <summary>
    /// Set only when scheme 3 is chosen and Configuration_gamePad finds a named joystick. While
    /// true, closing settings shows check_joystick_panel instead.
    /// </summary>
    bool isGamepadConnected;

    /// <summary>
    /// Static guard that keeps OnApplicationStart to one count per run of the app, even when the
    /// menu scene loads again.
    /// </summary>
    public static int gameActivecounter = 0; 

    /// <summary>
    /// In-memory copy of the "money" key. Every purchase writes the new balance back to that key.
    /// </summary>
    public int _currMoney
    {
        get;
        set;
    }
    void Start()
    {
        GameHandler.isAds_counterReady = 0;
        // HasKey tests only whether the key exists, so any stored value under "ADS" suppresses the
        // banner.
        if (!PlayerPrefs.HasKey("ADS"))
        {
            Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.TOP_CENTER, 0, "defaultBanner");
        }
        Drone.SetActive(false);
		_droneCount = PlayerPrefs.GetInt ("drone");
		print ("Drone Counter "+_droneCounter);
        // In Unity, -1 means the platform's default frame rate.
        Application.targetFrameRate = -1;
        _currMoney = PlayerPrefs.GetInt("money");
        _currMoney_text.text = _currMoney.ToString();
        AudioListener.pause = false;

        // Index of the highest playable level. A fresh install reads 0, so only the first level is
        // open.
        int levelUnlocks = PlayerPrefs.GetInt("LevelUnlock");

        scrollbar_horizontal.value = levelUnlocks / 30f;

        print(levelUnlocks + "Current Level");

        // The code treats index 29 as the last level. Below it, the marker moves to button
        // levelUnlocks + 1; for example 4 puts it on button 5. At 29 or more there is no next
        // level, so the marker is hidden.
        if (levelUnlocks < 29)
        {
            NotLock.GetComponent<RectTransform>().position = level_btn[PlayerPrefs.GetInt("LevelUnlock") + 1].GetComponent<RectTransform>().position;
        }
        else
        {
            NotLock.SetActive(false);
        }

        // The bound is clamped to level_btn.Length - 1 so a large saved value stays inside the
        // array. Every unlocked button is enabled with sprite 0, and the highest one is reassigned
        // sprite 1 on each pass; for example levelUnlocks 2 leaves buttons 0 and 1 on sprite 0 and
        // button 2 on sprite 1.
        for (int i = 0; i <= Mathf.Min(levelUnlocks, level_btn.Length - 1); i++)
        {
            level_btn[i].interactable = true;
            level_btn[i].GetComponent<Image>().sprite = levelBtnSprite[0];
            level_btn[Mathf.Min(levelUnlocks, level_btn.Length - 1)].GetComponent<Image>().sprite = levelBtnSprite[1];
            lockLevel[i].SetActive(false);
        }

        isNextDrone = true;

        if (isLevelPanelActive)
        {
            Anim.SetBool("active", true);
            LevelSelectionPanel.SetActive(true);
            Drone_LOGO.SetActive(false);
        }

        else
            LevelSelectionPanel.SetActive(false);

        // Any value other than 0 or 2 leaves the buttons as they were placed in the scene.
        if (changeGraphicsLevel == 0)
        {
            _graphics_selected_btn[0].interactable = true;
            _graphics_selected_btn[1].interactable = false;
            graphicsBtn[1].SetActive(false);
            graphicsBtn[0].SetActive(true);
        }
        else if (changeGraphicsLevel == 2)
        {
            _graphics_selected_btn[0].interactable = false;
            _graphics_selected_btn[1].interactable = true;
            graphicsBtn[1].SetActive(true);
            graphicsBtn[0].SetActive(false);
        }

        // Reapplying the saved control scheme syncs the button states, Control_Text and
        // isGamepadConnected with Control_Int.
        OnApplicationStart();
        _Control(Control_Int);
    }

    void Update()
    {

        // These are separate ifs, so their order matters. The level-to-menu check sits before the
        // unlock-popup check, and the shop check before the not-enough-money check. When a popup
        // is open, the earlier check is skipped and only the popup closes. The transitions are
        // coroutines, so panel flags checked later in the same press still see the old panels. The
        // IAP panel closes last, and every earlier check requires it to be hidden.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Open quit panel
            if (MenuPanel.activeInHierarchy && !SettingPanel.activeInHierarchy
                    && !shopPanel.activeInHierarchy && !MoreGamePanel.activeInHierarchy && !IAPpanel.activeInHierarchy && !LevelSelectionPanel.activeInHierarchy)
            {
                _quit();
            }

            // Level selection back to menu
            if (LevelSelectionPanel.activeInHierarchy && !unlockLevelPanel.activeInHierarchy && !IAPpanel.activeInHierarchy)
            {
                _LevelSelection_to_Menu();
            }

            // Close unlock level panel
            if (LevelSelectionPanel.activeInHierarchy && unlockLevelPanel.activeInHierarchy && !IAPpanel.activeInHierarchy)
            {
                LaterunLockLevel();

            }

            /* For setting panel */
            if (SettingPanel.activeInHierarchy && !IAPpanel.activeInHierarchy)
            {
                _setting_to_menu();
            }

            // For shop panel
            if (shopPanel.activeInHierarchy && !Not_enough_money.activeInHierarchy && !IAPpanel.activeInHierarchy)
            {
                _shop_to_menu();
            }

            if (shopPanel.activeInHierarchy && Not_enough_money.activeInHierarchy && !IAPpanel.activeInHierarchy)
            {
                Later_buy_drone();
            }

            if (MoreGamePanel.activeInHierarchy)
            {
                OnLeaveMoreGames();
            }

            if(IAPpanel.activeInHierarchy)
            {
                IAPpanel.SetActive(false);
            }
        }

        // The volume is polled from the slider every frame instead of through a change event.
        OnMusicValume_chaneg();

        // Every drone is reset, then the current one is set again on each pass, so it ends
        // selected and spinning whatever the order. _droneCounter must be a valid index here.
        for (int i = 0; i < drones.Length; i++)
        {
            drones[i].GetComponent<Animator>().SetBool("unSelect",false);
            drones[_droneCounter].GetComponent<Animator>().SetBool("unSelect", true);

            drones[i].GetComponent<Spin>().enabled = false;
            drones[_droneCounter].GetComponent<Spin>().enabled = true;
        }

        // Each frame moves the drone deltaTime * 3 of the remaining distance; at 60 fps that is
        // about 5% per frame, so it eases in.
        Drone.transform.position = Vector3.Lerp(Drone.transform.position,
                        selectedDronePos[_droneCounter].transform.position,Time.deltaTime * 3.0f);

        /* For drone handling */
        if (_droneCounter == 0)
        {
            drone_one();
        }
        else if (_droneCounter == 1)
        {
            drone_two();
        }
        else if (_droneCounter == 2)
        {
            drone_three();
        }
        else if (_droneCounter == 3)
        {
            drone_four();
        }

        // At the ends the counter is pinned and one arrow is hidden. For example, 4 becomes 3 and
        // hides droneSelectionBtn[0], and -1 becomes 0 and hides droneSelectionBtn[1].
        if (!isNextDrone)
        {
            if (_droneCounter > 2)
            {
                _droneCounter = 3;
                droneSelectionBtn[0].SetActive(false);

            }
            else if (_droneCounter < 3)
            {
                droneSelectionBtn[0].SetActive(true);
            }

            if (_droneCounter < 1)
            {
                _droneCounter = 0;
                droneSelectionBtn[1].SetActive(false);
            }
            else if (_droneCounter > 0)
            {
                droneSelectionBtn[1].SetActive(true);
            }
        }
    }

    /* onClick for set analytics Events */
    public void OnCheck_LevelAnalytics(int i)
    {
        // Sends an event named after the level with the same number as its parameter; for example,
        // 7 sends "Level_7".
        print("Set Custom Events    Level_"+i);
        Analytics.CustomEvent("Level_"+i, new Dictionary<string, object>
        {
            {"Level ",i},
        });
    }
    /// <summary>
    /// The chosen level is stored under "level" and loadingScript.isGameplay is set before the
    /// "Loading" scene loads.
    /// </summary>
    public void OnLevel(int i)
    {
        OnCheck_LevelAnalytics(i);
        PlayerPrefs.SetInt("level", i);
        loadingScript.isGameplay = true;
        _PlayGame();
    }
    public void lockButton()
    {
        unlockLevelPanel.SetActive(true);
    }

    /// <summary>
    /// Costs 5000. The balance test reads the stored "money" key, while the deduction uses
    /// _currMoney, which Start loads from that key. For example, money 7000 and LevelUnlock 4 end
    /// at 2000 and 5, with buttons 0 to 5 open, button 5 on sprite 1 and the marker on 6.
    /// </summary>
    public void IsLockLevel_Purchase()
    {
        if(PlayerPrefs.GetInt("money") >= 5000)
        {
            _currMoney-= 5000;
            _currMoney_text.text = _currMoney.ToString();
            int money = _currMoney;
            PlayerPrefs.SetInt("money",money);

            loadingScript.isGameplay = true;
            level_btn[PlayerPrefs.GetInt("LevelUnlock") + 1].interactable = true;
            lockLevel[PlayerPrefs.GetInt("LevelUnlock")].SetActive(false);

            // LevelUnlock is raised before the marker and loop below read it, so they describe the
            // new state.
            PlayerPrefs.SetInt("LevelUnlock", PlayerPrefs.GetInt("LevelUnlock") + 1);

            if (PlayerPrefs.GetInt("LevelUnlock") < 29)
                NotLock.GetComponent<RectTransform>().position = level_btn[PlayerPrefs.GetInt("LevelUnlock") + 1].GetComponent<RectTransform>().position;
            else
                NotLock.SetActive(false);

            for (int i = 0; i <= PlayerPrefs.GetInt("LevelUnlock"); i++)
            {
                level_btn[i].interactable = true;
                lockLevel[i].SetActive(false);
                level_btn[i].GetComponent<Image>().sprite = levelBtnSprite[0];
                level_btn[PlayerPrefs.GetInt("LevelUnlock")].GetComponent<Image>().sprite = levelBtnSprite[1];
            }
            LaterunLockLevel();
        }
        else
        {
            not_enought.SetActive(true);
        }
    }

    /// <summary>
    /// Closes both the unlock popup and its not-enough-money message. Escape and a successful
    /// purchase both use it.
    /// </summary>
    public void LaterunLockLevel()
    {
        unlockLevelPanel.SetActive(false);
        not_enought.SetActive(false);
    }
    public void _PlayGame()
    {
        SceneManager.LoadScene("Loading");
    }

    /// <summary>
    /// Plays the out animation, waits 0.5 s, hides currentObj and shows obj with the in animation.
    /// waitForDroneOn then changes the drone and logo after another 0.2 s, about 0.7 s in all.
    /// </summary>
    IEnumerator waitForTransection(GameObject obj,GameObject currentObj,bool isDroneActive,bool drone_logo) //To control the transection
    {
        Anim.SetBool("active",false);
        yield return new WaitForSeconds(0.5f);
        currentObj.SetActive(false);
        
        Anim.SetBool("active", true);

        obj.SetActive(true);
        StartCoroutine(waitForDroneOn(isDroneActive, drone_logo));

    }

    IEnumerator waitForDroneOn(bool active,bool drone_logo)
    {
        yield return new WaitForSeconds(0.2f);
        if (active)
        {      
            Drone.SetActive(true);
        }
        else
        {
            Drone.SetActive(false);
        }

        if (drone_logo)
        {
            Drone_LOGO.SetActive(true);
        }
        else
        {
            Drone_LOGO.SetActive(false);
        }

    }

    public void _Play()
    {
        StartCoroutine(waitForTransection(LevelSelectionPanel,MenuPanel,false, false));
    }

    public void _LevelSelection_to_Menu()
    {
        StartCoroutine(waitForTransection(MenuPanel, LevelSelectionPanel,false, true));
    }

    /// <summary>
    /// isNextDrone is cleared first so Update starts clamping and showing the arrows for the shop.
    /// </summary>
    public void _shop()
    {
        isNextDrone = false;
        StartCoroutine(waitForTransection(shopPanel, MenuPanel,true, false));
    }

    /* This for shop to go to menu */
    public void _shop_to_menu()
    {
        // Leaving without selecting resets _droneCounter to the saved drone, so the carousel
        // reopens on it.
        print(PlayerPrefs.GetInt("drone")+"drone selected");

        isNextDrone = true;
        _droneCounter = PlayerPrefs.GetInt("drone");
        StartCoroutine(waitForTransection(MenuPanel, shopPanel,false, true));
    }

    public void _extra()
    {
        // The drone model is hidden so it does not show over the IAP panel.
        Drone.SetActive(false);
        IAPpanel.SetActive(true);
    }

    public void _extra_to_menu()
    {
        // The drone is shown again only when the shop lies under the IAP panel.
        if(shopPanel.activeInHierarchy)
        {
            Drone.SetActive(true);
        }
        else
        {
            Drone.SetActive(false);
        }

        IAPpanel.SetActive(false);
    }

    /* For setting Panel Handling -------------------------------------*/
    public void _Setting()
    {
        SettingPanel.SetActive(true);
    }

    public void _setting_to_menu()
    {
        // With the gamepad scheme and a pad found, the joystick notice opens instead.
        // OnCancelJoyStick then closes both panels.
        if (isGamepadConnected)
        {
            check_joystick();
        }
        else
        {
           SettingPanel.SetActive(false);
        }
    }

    /// <summary>
    /// True selects level 2 and false selects level 0, with the same button layout that Start
    /// restores. This method only stores the level and updates the buttons.
    /// </summary>
    public void OnGraphicsChange(bool qly)
    {
        if (qly)
        {
            changeGraphicsLevel = 2;
            _graphics_selected_btn[0].interactable = false;
            _graphics_selected_btn[1].interactable = true;
            graphicsBtn[1].SetActive(true);
            graphicsBtn[0].SetActive(false);
        }
        else if (!qly)
        {
            changeGraphicsLevel = 0;
            _graphics_selected_btn[0].interactable = true;
            _graphics_selected_btn[1].interactable = false;
            graphicsBtn[1].SetActive(false);
            graphicsBtn[0].SetActive(true);

        }
    }
    public void OnMusicValume_chaneg()
    {
        // Takes the slider value as AudioListener.volume directly, where 0 is silent and 1 is
        // full.
        AudioListener.volume = valume_handler_slider.value;
    }
    //--------------------------*

    /* For quit Panel Handler */
    public void _quit()
    {
        Drone.SetActive(false);
        QuitPanel.SetActive(true);
    }

    public void _yes()
    {
        // Sends the exit event, then quits. Because the method name matches Unity's
        // OnApplicationQuit message, Unity also calls it when the app exits.
        Drone.SetActive(false);
        OnApplicationQuit();
        Application.Quit();
    }

    public void OnApplicationQuit()
    {
        Analytics.CustomEvent("Game_Exit", new Dictionary<string, object>
        {
            {"Exit ",1},
        });
    }

    public void OnApplicationStart()
    {
        // The stored "gameActiveData" total goes up by one and is sent; for example, the third
        // counted launch sends 3.
        if(gameActivecounter == 0)
        {
            int activeGame = PlayerPrefs.GetInt("gameActiveData");
            activeGame += 1;
            PlayerPrefs.SetInt("gameActiveData", activeGame);
            print("GameActive");
            Analytics.CustomEvent("Game_Active", new Dictionary<string, object>
            {
                {"Active ",activeGame},
            });
            gameActivecounter++;
        }
    }

    public void _No()
    {
        Drone.SetActive(false);
        QuitPanel.SetActive(false);
    }


    /* Drone selection Handle Script ------------------ */
    public void LeftClick()
    {
		// No bounds here. Update pins the value to 0..3 while the shop is open.
		_droneCounter--;
    }

    public void RightClick()
    {
		_droneCounter++;
    }
		
    public void OnSelectDrone()
    {
        // Saves droneSelectionCounter_handler rather than _droneCounter, so a displayed locked
        // drone saves the previous owned one. _droneCounter then follows the saved value.
        isNextDrone = true;
        StartCoroutine(waitForTransection(MenuPanel, shopPanel,false, true));
        PlayerPrefs.SetInt("drone",droneSelectionCounter_handler);
        _droneCounter = PlayerPrefs.GetInt("drone");
    }

    void drone_one()
    {
        // Drone 0 has no price and no unlock key. Because Update calls this every frame,
        // "SelectDrone" is rewritten each frame it is shown.
        LockImage.SetActive(false);
        _buyBtn.SetActive(false);
        purchaseObj.SetActive(false);
        purchase_text.text = "none";
        droneSelectionCounter_handler = 0;
        PlayerPrefs.SetInt("SelectDrone", 0);
    }

    void drone_two()
    {

        // Ownership is only the presence of the key that _buy writes. When locked, the lock, buy
        // button and price show, and droneSelectionCounter_handler keeps its value.
        if (PlayerPrefs.HasKey("drone_two"))
        {
            PlayerPrefs.SetInt("SelectDrone", 1);
            LockImage.SetActive(false);
            _buyBtn.SetActive(false);
            purchaseObj.SetActive(false);
            purchase_text.text = "none";
            droneSelectionCounter_handler = 1;
        }
        else
        {
            LockImage.SetActive(true);
            _buyBtn.SetActive(true);
            purchaseObj.SetActive(true);
            purchase_text.text = "10000";
        }
    }

    void drone_three()
    {
        // Same pattern as drone_two, for index 2 at a price of 20000.
        if (PlayerPrefs.HasKey("drone_three"))
        {
            droneSelectionCounter_handler = 2;
            PlayerPrefs.SetInt("SelectDrone", 2);
            LockImage.SetActive(false);
            _buyBtn.SetActive(false);
            purchaseObj.SetActive(false);
            purchase_text.text = "none";
        }
        else
        {
            LockImage.SetActive(true);
            _buyBtn.SetActive(true);
            purchaseObj.SetActive(true);
            purchase_text.text = "20000";
        }
    }

    void drone_four()
    {
        // Same pattern for index 3 at a price of 40000.
        if (PlayerPrefs.HasKey("drone_four"))
        {
            PlayerPrefs.SetInt("SelectDrone", 3);
            LockImage.SetActive(false);
            _buyBtn.SetActive(false);
            purchaseObj.SetActive(false);
            droneSelectionCounter_handler = 3;

            purchase_text.text = "none";
        }
        else
        {
            LockImage.SetActive(true);
            _buyBtn.SetActive(true);
            purchaseObj.SetActive(true);
            purchase_text.text = "40000";
        }
    }

    public void _buy()
    {
        print("buy");
        // The price depends on the displayed index: 1 costs 10000, 2 costs 20000 and 3 costs
        // 40000. For example, 25000 spent on drone 2 leaves 5000. The unlock key, the new balance
        // and "drone" are written together, and next frame's drone_three hides the lock. Index 0
        // or too little money opens the not-enough-money popup.
        if (_droneCounter == 1 && PlayerPrefs.GetInt("money") >= 10000)
        {
            _currMoney = PlayerPrefs.GetInt("money");
            _currMoney -= 10000;
            print(_currMoney);
            _currMoney_text.text = _currMoney.ToString();
            PlayerPrefs.SetInt("drone_two", 1);
            PlayerPrefs.SetInt("money", _currMoney);

            PlayerPrefs.SetInt("drone", 1);
        }
        else if (_droneCounter == 2 && PlayerPrefs.GetInt("money") >= 20000)
        {
            _currMoney = PlayerPrefs.GetInt("money");
            _currMoney -= 20000;
            _currMoney_text.text = _currMoney.ToString();
            PlayerPrefs.SetInt("drone_three", 1);
            PlayerPrefs.SetInt("money", _currMoney);

            PlayerPrefs.SetInt("drone", 2);
        }

        else if (_droneCounter == 3 && PlayerPrefs.GetInt("money") >= 40000)
        {
            _currMoney = PlayerPrefs.GetInt("money");
            _currMoney -= 40000;
            _currMoney_text.text = _currMoney.ToString();
            PlayerPrefs.SetInt("drone_four", 1);
            PlayerPrefs.SetInt("money", _currMoney);

            PlayerPrefs.SetInt("drone", 3);
        }
        else
        {
            NEM();
        }
    }

    void NEM()
    {
        Not_enough_money.SetActive(true);
    }

    public void Later_buy_drone()
    {
        Not_enough_money.SetActive(false);
    }
    /* -------------------------------------------------*/

    public void RateUs()
    {
        Application.OpenURL("market://details?id=YOUR_PACKAGE_ID");
    }

    public void MoreGames()
    {
        MoreGamePanel.SetActive(true);
    }

    public void ONCheckMoreGames()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=YOUR_DEVELOPER_ID");
        MoreGamePanel.SetActive(false);
    }

    public void OnLeaveMoreGames()
    {
        MoreGamePanel.SetActive(false);
    }

    /// <summary>
    /// Hides every drone and moves Drone straight to its slot without easing. 0.2 s later it sets
    /// unSelect on the saved drone.
    /// </summary>
    void checkDroneHandling()
    {
        for(int i = 0; i < drones.Length; i++)
        {
            drones[i].SetActive(false);
            drones[PlayerPrefs.GetInt("drone")].GetComponent<Animator>().SetBool("unSelect", false);
        }

        print("Selected Drone position "+PlayerPrefs.GetInt("drone"));
        print("Selected Drone Counter "+_droneCounter);

        Drone.transform.position = selectedDronePos[_droneCounter].transform.position;
        // Invoke finds the method by its string name, so renaming afterSelectDrone breaks the call
        // without a compile error.
        Invoke("afterSelectDrone", 0.2f);
    }

    void afterSelectDrone()
    {
        drones[PlayerPrefs.GetInt("drone")].GetComponent<Animator>().SetBool("unSelect", true);
    }

    public void _Control(int cnt)
    {
        Control_Int = cnt;

        // Every button is enabled, then the chosen one is disabled to mark it. cnt must be a valid
        // control_btn index.
        for (int i = 0; i < control_btn.Length; i++)
        {
            control_btn[i].interactable = true;
            control_btn[Control_Int].interactable = false;
        }
        // Values outside 0..3 change neither the text nor the flag.
        switch(Control_Int)
        {
            case 0 :
                isGamepadConnected = false;
                Control_Text.text = "BUTTONS";
            break;

            case 1 :
                isGamepadConnected = false;
                Control_Text.text = "JOYSTICKS";
            break;

            case 2 :
                isGamepadConnected = false;
                Control_Text.text = "TILT";
            break;

            case 3 :
                Configuration_gamePad();
                Control_Text.text = "GAMEPAD";
                break;
        } 
    }

    void Configuration_gamePad()
    {

        string[] names = Input.GetJoystickNames();
        // An empty name means an unplugged slot; the flag is set when any slot holds a pad.
        isGamepadConnected = false;
        for (int x = 0; x < names.Length; x++)
        {
            // Known pad names are only logged. Any non-empty name sets the flag.
            if (!string.IsNullOrEmpty(Input.GetJoystickNames()[x]))
            {
                isGamepadConnected = true;
                print(" Controler " + x + " Connected : Name " + names[x]);

                if (names[x] == "XBOX 360 For Windows (Controller)")
                {
                    print(" XBOX 360 connected ");
                }

                if (names[x] == "Wireless Controller")
                {
                    print(" Wireless Controller connected ");
                }
            }
        }
    }
    public void check_joystick()
    {
        check_joystick_panel.SetActive(true);
    }

    /// <summary>
    /// Closes both panels so the menu is reached directly.
    /// </summary>
    public void OnCancelJoyStick()
    {
        SettingPanel.SetActive(false);
        check_joystick_panel.SetActive(false);
    }
}
