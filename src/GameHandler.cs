/*
 * Runs one gameplay session of the drone game. Start reads the chosen drone and level from
 * PlayerPrefs, activates the matching environment, level script and start point, and applies the
 * saved graphics and control settings. Update fades the scene in, sends Escape or Home presses to
 * whichever panel is open, and counts a three-minute timer down until LevelFaild starts.
 * LevelComplete and LevelFaild freeze the drone, send analytics, show ads unless the "ADS" key
 * exists, and end on a panel with time scaled nearly to zero. Every scene change goes through
 * sceneLoader, which restores normal time first; static fields carry state across scene loads and
 * to other classes.
 */
using System.Collections;
using System.Collections.Generic;
using DroneController.Physics;
using ControlFreak2;
using UnityEngine;
using admob;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Analytics;
using UnityEngine.Advertisements;

public class GameHandler : MonoBehaviour
{
    public Animator faddedAnimation;

    /// <summary>
    /// Becomes true only when OnCancel_info closes the information panel. Until then Escape can
    /// neither pause, resume nor leave the end panels.
    /// </summary>
    bool islevelStart;

    /// <summary>
    /// Start clears this, and LevelComplete shows an interstitial only while it is true. Because it
    /// is static, it keeps its value across scene loads.
    /// </summary>
    public static bool isAdsReady;

    /// <summary>
    /// Counts failures since the last interstitial. LevelFaild shows an ad on every second failure
    /// and then resets the count. Because it is static, the count survives the scene reload done by
    /// a restart.
    /// </summary>
    public static int isAds_counterReady;

    /// <summary>
    /// Set in the constructor, so it refers to the most recently created GameHandler.
    /// </summary>
    public static GameHandler _gameHandler;

    [Header("Drone Canvas Handler")]

    [Space(3)]
    public GameObject DroneControl_Canvas;


    /// <summary>
    /// Set true when the level ends in success or in failure. Awake resets it, because a static
    /// value otherwise carries over from the previous session.
    /// </summary>
    public static bool isDroneStop;


    /// <summary>
    /// These three texts show the level-complete score: the doubled remaining time, the doubled
    /// health, and their sum plus a 500 bonus, all written by LevelComplete.
    /// </summary>
    [Header("Level Complete reward handler (Text)")]

    [Space(3)]
    public Text timerCal;

    public Text healthCal;

    public Text TotalCal;


    [Separator("Countdown Timer")]

    [Header("Count Down Timer Handler")]

    [Space(3)]

    public Text _timer_text;

    /// <summary>
    /// Seconds left in the mission. Start sets it to 180 and Update subtracts scaled frame time, so
    /// it practically stops while pause or the end panels hold time near zero.
    /// </summary>
    float timer_count;

    /// <summary>
    /// True once the mission has ended; it stops the countdown and blocks pausing. Nothing in this
    /// class sets it back, so only a scene reload, which creates a fresh instance, clears it.
    /// </summary>
    bool istimer;


    [Separator("Level Information")]

    [Header("Level Information ")]

    [Space(3)]

    public Text LevelSelected_Text;

    public Text TRDes_text;



    [Separator("Level Handler")]

    [Header("Selected level handler")]

    [Space(3)]

    int levelSelection;

    /// <summary>
    /// Environment roots, indexed 0 to 13. LevelHandler activates one of them, and two or three
    /// consecutive level numbers can share the same root.
    /// </summary>
    public GameObject[] Levels;


    [Separator("Drone Selection Handler")]

    [Header("Selected Drone")]

    [Space(3)]

    public GameObject[] Drones;

    /// <summary>
    /// Index into Drones, read from the "drone" preference. The same drone object then gets the
    /// level script, the start position, the movement toggles and the freeze in every later step.
    /// </summary>
    int Drone_int;


    [Separator("GUI Handler")]

    [Header("Panel and button handler")]

    [Space(3)]

    public GameObject PausePanel;

    public GameObject LevelCompletePanel;
    public GameObject Level_com_show;

    public GameObject Levelfaildpanel;
    public GameObject Level_failed_show;

    public GameObject SettingPanel;

    public GameObject check_joystick_panel;

    public GameObject IAPPanel;

    public GameObject UperBar;

    public GameObject FaddedPanel;


    public GameObject Pause_btn;


    public GameObject health_bar;

    public GameObject timer_bar;

    public Text CurrentText;


    [Space(3)]
    [Header("Control Handler")]
    [Space(5)]
    public static bool Control_bool = true;




    [Separator("Informatiopn handler")]

    [Header("First Information Panel Handler")]

    [Space(3)]

    public GameObject Information_panel;

    public Text info_text;


    [Separator("Setting handler")]

    [Header("Setting Handler")]

    [Space(5)]

    public Slider valume_handler_slider;

    public Button[] _graphics_selected_btn;


    public GameObject[] graphicsBtn;

    public Button[] control_btn;

    public GameObject[] Controls;

    /// <summary>
    /// Set by _control and by Configuration_gamePad. When true, leaving settings shows the joystick
    /// check panel instead of simply closing settings.
    /// </summary>
    bool isGamepadConnected;


    [Separator("Mission Objectives Text")]

    [Header("Mission Objectives Handler")]

    [Space(3)]

    public GameObject ObjectivesPanel;
    public Text ObjText;


    /// <summary>
    /// DronesPos below holds start points indexed by level number minus one, so 31 levels need 31
    /// entries.
    /// </summary>
    [Separator("Drone Positions")]

    [Header("Levels First Drone Prosition")]

    [Space(3)]

    public Transform[] DronesPos;

    /// <summary>
    /// Created in Awake; OnCancel_info uses it to hold the current money for display.
    /// </summary>
    MenuHandler _menuHandler;
    

    public GameHandler()
    {
        // Assigned in the constructor, so the static reference exists as soon as the component
        // object is created.
        _gameHandler = this;



    }

    void Awake()
    {
        // Audio stays paused through the fade and the information panel. OnCancel_info and _Resume
        // are the methods that unpause it.
        AudioListener.pause = true;
        _menuHandler = new MenuHandler();

        isDroneStop = false;


    }

    void Start()
    {

        // Turns on the full overlay that Update then fades out frame by frame.
        FaddedPanel.SetActive(true);
        isAdsReady = false;
        // Removes any banner named defaultBanner, the same name that pause and the end screens
        // use, so play starts without one.
        Admob.Instance().removeBanner("defaultBanner");





        // Three minutes: Update shows 180 seconds as 03:00.
        timer_count = 180;

        // The value must be a valid index into Drones. A missing key reads as 0, which selects the
        // first drone.
        Drone_int = PlayerPrefs.GetInt("drone");
        Drones[Drone_int].SetActive(true);




        // Read before LevelHandler, which branches on it. A missing key reads as 0, which matches
        // no branch.
        levelSelection = PlayerPrefs.GetInt("level");
        LevelHandler();

        // Applies the graphics choice stored in MenuHandler; only the values 0 and 2 change the
        // buttons.
        OnGraphicsChange(MenuHandler.changeGraphicsLevel);

        // Every control root is hidden first. _control then enables the set for the saved mode,
        // and a mode outside 0 to 3 matches no case there. Controls needs at least five entries.
        Controls[0].SetActive(false);
        Controls[1].SetActive(false);
        Controls[2].SetActive(false);
        Controls[3].SetActive(false);
        Controls[4].SetActive(false);
        _control(MenuHandler.Control_Int);



    }


    void Update()
    {

        // Lowers the overlay alpha by scaled frame time. Starting from full opacity, alpha drops
        // below 0.1 after about 0.9 seconds at normal speed, and the overlay is then hidden.
        if (FaddedPanel.activeInHierarchy)
        {
            Color fade = FaddedPanel.GetComponent<Image>().color;

            fade.a -= Time.deltaTime;

            FaddedPanel.GetComponent<Image>().color = fade;

            if (fade.a < 0.1)
            {
                FaddedPanel.SetActive(false);
            }
        }




        // Each check below is a separate if, so one press can reach several of them; their order
        // decides which panel reacts.
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Home))
        {
            // Pause and resume only work once the player has closed the information panel
            // (islevelStart), and never while the failed or IAP panels are up; once the mission has
            // ended (istimer), it no longer pauses.
            if (!PausePanel.activeInHierarchy && islevelStart && !istimer && !Levelfaildpanel.activeInHierarchy && !IAPPanel.activeInHierarchy)
            {
                _pause();

            }

            else if (PausePanel.activeInHierarchy && islevelStart && !Levelfaildpanel.activeInHierarchy && !IAPPanel.activeInHierarchy)
            {
                _Resume();
            }

            // Escape on either the failed panel or the completed panel leaves for the main menu
            // through LevelSelection_Home.
            if (Levelfaildpanel.activeInHierarchy && islevelStart && !IAPPanel.activeInHierarchy)
            {
                LevelSelection_Home();
            }

            if (LevelCompletePanel.activeInHierarchy && islevelStart && !IAPPanel.activeInHierarchy)
            {
                LevelSelection_Home();
            }

            // OnCancel_info sets islevelStart only after the pause check above has already run, so
            // the same press that closes the briefing does not also pause.
            if (Information_panel.activeInHierarchy)
            {
                OnCancel_info();
            }

            // Checked last. While the IAP panel is open every earlier check skips, so one press
            // only closes the IAP panel.
            if (IAPPanel.activeInHierarchy)
            {

                OnBackIAP();
            }



        }

        if (!istimer)
        {

            timer_count -= Time.deltaTime;

            // Example: 95.7 seconds left gives m = 1 and sec = 35, which is shown as 01:35.
            int m = (int)(timer_count / 60); int sec = (int)(timer_count % 60);

            if (timer_count > 0)
            {

                _timer_text.text = m.ToString("00") + ":" + sec.ToString("00");


                // Turns yellow from 01:29 down to 01:00, that is, with 60 to just under 90 seconds
                // left. The color is not reset afterwards, so it stays yellow from 00:59 to 00:30.
                if (m == 1 && sec < 30)
                {
                    _timer_text.GetComponent<Text>().color = Color.yellow;

                }

                // Turns red below 30 seconds, from 00:29 down.
                if (m == 0 && sec < 30)
                {
                    _timer_text.GetComponent<Text>().color = Color.red;
                }

                // Fires once timer_count is between 0 and 1. StartCoroutine runs LevelFaild up to
                // its first yield immediately, and that sets istimer, so later frames skip this
                // block and the coroutine is not started twice.
                if (m == 0 && sec < 1)
                {
                    _timer_text.text = "00:00";
                    StartCoroutine(LevelFaild());
                }

            }


        }
        
        // Volume follows the settings slider every frame, including while the game is paused.
        AudioListener.volume = valume_handler_slider.value;
    }

    /// <summary>
    /// Maps level numbers 1 to 31 onto an environment root, a level script on the drone, a start
    /// point and three texts. Environments hold three levels each for 1 to 18 and 25 to 27, two
    /// each for 19 to 24, and one each for 28 to 31. The start point is always DronesPos[level -
    /// 1]. Example: level 14 activates Levels[4], enables Level5 and uses DronesPos[13]. A number
    /// outside 1 to 31 changes nothing.
    /// </summary>
    void LevelHandler()
    {

        if (levelSelection == 1)
        {
            Levels[0].SetActive(true);

            // The level script is enabled on the drone that Start has already activated, so Start
            // must set Drone_int before calling this method.
            Drones[Drone_int].GetComponent<Level1>().enabled = true;

            Drones[Drone_int].transform.position = DronesPos[0].transform.position;
            Drones[Drone_int].transform.rotation = DronesPos[0].transform.rotation;

            info_text.text = "PILOT YOUR DRONE AND ENTER THE BUILDING";

            ObjText.text = "MISSION: ENTER THE BUILDING";

            LevelSelected_Text.text = "LEVEL 01";

            // In every branch the objective is set before this line, so TRDes_text always repeats
            // that branch's mission text.
            TRDes_text.text = ObjText.text;

        }

        else if (levelSelection == 2)
        {
            Levels[0].SetActive(true);

            Drones[Drone_int].GetComponent<Level1>().enabled = true;

            Drones[Drone_int].transform.position = DronesPos[1].transform.position;
            Drones[Drone_int].transform.rotation = DronesPos[1].transform.rotation;

            info_text.text = "LISTEN THE CONVERSATION BETWEEN DRUG DEALERS";

            ObjText.text = "MISSION: LISTEN ENEMIES' TALKS";

            LevelSelected_Text.text = "LEVEL 02";

            TRDes_text.text = ObjText.text;

        }

        else if (levelSelection == 3)
        {
            Levels[0].SetActive(true);

            Drones[Drone_int].GetComponent<Level1>().enabled = true;

            Drones[Drone_int].transform.position = DronesPos[2].transform.position;
            Drones[Drone_int].transform.rotation = DronesPos[2].transform.rotation;

            info_text.text = "FIND THE EXIT AND GET OUT FROM BUILDING";

            ObjText.text = "MISSION: EXIT FROM BUILDING";

            LevelSelected_Text.text = "LEVEL 03";

            TRDes_text.text = ObjText.text;
        }
        // Level 2

        else if (levelSelection == 4)
        {
            Levels[1].SetActive(true);

            Drones[Drone_int].GetComponent<Level2>().enabled = true;

            Drones[Drone_int].transform.position = DronesPos[3].transform.position;
            Drones[Drone_int].transform.rotation = DronesPos[3].transform.rotation;

            info_text.text = "FIND THE ENTRANCE AND GET IN THE BUILDING";

            ObjText.text = "MISSION: ENTER THE BUILDING";

            LevelSelected_Text.text = "LEVEL 04";

            TRDes_text.text = ObjText.text;
        }


        else if (levelSelection == 5)
        {
            Levels[1].SetActive(true);

            Drones[Drone_int].GetComponent<Level2>().enabled = true;

            Drones[Drone_int].transform.position = DronesPos[4].transform.position;
            Drones[Drone_int].transform.rotation = DronesPos[4].transform.rotation;

            info_text.text = "STEAL THE BRIEFCASE FROM BUILDING";

            ObjText.text = "MISSION: PICKUP BRIEFCASE";

            LevelSelected_Text.text = "LEVEL 05";

            TRDes_text.text = ObjText.text;
        }

        else if (levelSelection == 6)
        {
            Levels[1].SetActive(true);

            Drones[Drone_int].GetComponent<Level2>().enabled = true;

            Drones[Drone_int].transform.position = DronesPos[5].transform.position;
            Drones[Drone_int].transform.rotation = DronesPos[5].transform.rotation;

            info_text.text = "GET OUT FROM BUILDING WITH BRIEFCASE";

            ObjText.text = "MISSION: EXIT FROM BUILDING";

            LevelSelected_Text.text = "LEVEL 06";

            TRDes_text.text = ObjText.text;
        }




        // Level 3
        else if (levelSelection == 7)
        {
            Levels[2].SetActive(true);

            Drones[Drone_int].GetComponent<Level3>().enabled = true;

            Drones[Drone_int].transform.position = DronesPos[6].transform.position;
            Drones[Drone_int].transform.rotation = DronesPos[6].transform.rotation;

            info_text.text = "ENTER THE BUILDING WITH BOMB";

            ObjText.text = "MISSION: ENTER WITH BOMB";

            LevelSelected_Text.text = "LEVEL 07";

            TRDes_text.text = ObjText.text;

        }

        else if (levelSelection == 8)
        {
            Levels[2].SetActive(true);

            Drones[Drone_int].GetComponent<Level3>().enabled = true;

            Drones[Drone_int].transform.position = DronesPos[7].transform.position;
            Drones[Drone_int].transform.rotation = DronesPos[7].transform.rotation;

            ObjText.text = "MISSION: PLANT THE BOMB";

            LevelSelected_Text.text = "LEVEL 08";

            info_text.text = "CAREFULLY PLANT THE BOMB";

            TRDes_text.text = ObjText.text;

        }

        else if (levelSelection == 9)
        {
            Levels[2].SetActive(true);

            Drones[Drone_int].GetComponent<Level3>().enabled = true;

            Drones[Drone_int].transform.position = DronesPos[8].transform.position;
            Drones[Drone_int].transform.rotation = DronesPos[8].transform.rotation;

            ObjText.text = "MISSION: EXIT FROM BUILDING";

            LevelSelected_Text.text = "LEVEL 09";

            info_text.text = "YOU DON'T HAVE MUCH TIME. GET OUT FROM BUILDING";

            TRDes_text.text = ObjText.text;
        }



      // Level 4

        else if (levelSelection == 10)
        {



            Levels[3].SetActive(true);

            Drones[Drone_int].GetComponent<Level4>().enabled = true;

            Drones[Drone_int].transform.position = DronesPos[9].transform.position;
            Drones[Drone_int].transform.rotation = DronesPos[9].transform.rotation;

            Drones[Drone_int].GetComponent<Level4>().enabled = true;

            ObjText.text = "MISSION: FIND THE ENTRANCE";

            LevelSelected_Text.text = "LEVEL 10";

            info_text.text = "GET IN THE BUILDING";

            TRDes_text.text = ObjText.text;

        }

        else if (levelSelection == 11)
        {



            Levels[3].SetActive(true);

            Drones[Drone_int].GetComponent<Level4>().enabled = true;

            Drones[Drone_int].transform.position = DronesPos[10].transform.position;
            Drones[Drone_int].transform.rotation = DronesPos[10].transform.rotation;


            info_text.text = "FIND THE VIRUS BOX";

            LevelSelected_Text.text = "LEVEL 11";

            ObjText.text = "MISSION: PICKUP VIRUS BOX";

            TRDes_text.text = ObjText.text;

        }

        else if (levelSelection == 12)
        {



            Levels[3].SetActive(true);

            Drones[Drone_int].GetComponent<Level4>().enabled = true;

            Drones[Drone_int].transform.position = DronesPos[11].transform.position;
            Drones[Drone_int].transform.rotation = DronesPos[11].transform.rotation;

            LevelSelected_Text.text = "LEVEL 12";

            info_text.text = "GET OUT FROM BUILDING WITH VIRUS BOX";

            ObjText.text = "MISSION: EXIT WITH VIRUS BOX";

            TRDes_text.text = ObjText.text;

        }

        // Level 5

        else if (levelSelection == 13)
        {
            Levels[4].SetActive(true);

            Drones[Drone_int].GetComponent<Level5>().enabled = true;

            Drones[Drone_int].transform.position = DronesPos[12].transform.position;
            Drones[Drone_int].transform.rotation = DronesPos[12].transform.rotation;

            info_text.text = "FIND THE ENTRANCE AND GET IN THE BUILDING";

            ObjText.text = "MISSION: ENTER THE BUILDING";

            LevelSelected_Text.text = "LEVEL 13";

            TRDes_text.text = ObjText.text;
        }


        else if (levelSelection == 14)
        {
            Levels[4].SetActive(true);

            Drones[Drone_int].GetComponent<Level5>().enabled = true;

            Drones[Drone_int].transform.position = DronesPos[13].transform.position;
            Drones[Drone_int].transform.rotation = DronesPos[13].transform.rotation;

            info_text.text = "KILL THE BOSS BY INJECTING THE POISON IN WATERCOOLER";

            LevelSelected_Text.text = "LEVEL 14";

            ObjText.text = "MISSION: INJECT POISON";

            TRDes_text.text = ObjText.text;
        }

        else if (levelSelection == 15)
        {
            Levels[4].SetActive(true);

            Drones[Drone_int].GetComponent<Level5>().enabled = true;


            Drones[Drone_int].transform.position = DronesPos[14].transform.position;
            Drones[Drone_int].transform.rotation = DronesPos[14].transform.rotation;

            info_text.text = "YOU DON'T HAVE MUCH TIME. GET OUT FROM BUILDING";

            LevelSelected_Text.text = "LEVEL 15";

            ObjText.text = "MISSION: FIND THE EXIT";

            TRDes_text.text = ObjText.text;
        }




//  Level 6

        else if (levelSelection == 16)
        {
            Levels[5].SetActive(true);

            Drones[Drone_int].GetComponent<Level6>().enabled = true;

            Drones[Drone_int].transform.position = DronesPos[15].transform.position;
            Drones[Drone_int].transform.rotation = DronesPos[15].transform.rotation;

            info_text.text = "GET IN THE BUILDING";

            LevelSelected_Text.text = "LEVEL 16";

            ObjText.text = "MISSION: ENTER THE BUILDING";

            TRDes_text.text = ObjText.text;

        }

        else if (levelSelection == 17)
        {
            Levels[5].SetActive(true);

            Drones[Drone_int].GetComponent<Level6>().enabled = true;


            Drones[Drone_int].transform.position = DronesPos[16].transform.position;
            Drones[Drone_int].transform.rotation = DronesPos[16].transform.rotation;

            info_text.text = "INSERT POISON IN AIRCONDITIONER TO KILL ENEMIES";

            LevelSelected_Text.text = "LEVEL 17";

            ObjText.text = "MISSION: SUFFOCATE ENEMIES";

            TRDes_text.text = ObjText.text;

        }

        else if (levelSelection == 18)
        {
            Levels[5].SetActive(true);

            Drones[Drone_int].GetComponent<Level6>().enabled = true;


            Drones[Drone_int].transform.position = DronesPos[17].transform.position;
            Drones[Drone_int].transform.rotation = DronesPos[17].transform.rotation;

            info_text.text = "GET OUT FROM BUILDING";

            LevelSelected_Text.text = "LEVEL 18";

            ObjText.text = "MISSION: EXIT FROM BUILDING";

            TRDes_text.text = ObjText.text;

        }

//  Level 7
        else if (levelSelection == 19)
        {
            Levels[6].SetActive(true);

            Drones[Drone_int].GetComponent<Level7>().enabled = true;

            Drones[Drone_int].transform.position = DronesPos[18].transform.position;
            Drones[Drone_int].transform.rotation = DronesPos[18].transform.rotation;

            ObjText.text = "MISSION: FIND THE TARGET!";

            LevelSelected_Text.text = "LEVEL 19";

            info_text.text = "FIND THE TARGET!";

            TRDes_text.text = ObjText.text;

        }


        else if (levelSelection == 20)
        {
            Levels[6].SetActive(true);

            Drones[Drone_int].GetComponent<Level7>().enabled = true;


            Drones[Drone_int].transform.position = DronesPos[19].transform.position;
            Drones[Drone_int].transform.rotation = DronesPos[19].transform.rotation;

            ObjText.text = "MISSION: EXIT FROM BUILDING";

            LevelSelected_Text.text = "LEVEL 20";

            info_text.text = "GET OUT FROM BUILDING";

            TRDes_text.text = ObjText.text;

        }

        // Level 8

        else if (levelSelection == 21)
        {
            Levels[7].SetActive(true);

            Drones[Drone_int].GetComponent<Level9>().enabled = true;

            Drones[Drone_int].transform.position = DronesPos[20].transform.position;
            Drones[Drone_int].transform.rotation = DronesPos[20].transform.rotation;

            info_text.text = "GET DATA FROM COMPUTER";

            LevelSelected_Text.text = "LEVEL 21";

            ObjText.text = "MISSION: GET DATA";

            TRDes_text.text = ObjText.text;
        }


        else if (levelSelection == 22)
        {
            Levels[7].SetActive(true);

            Drones[Drone_int].GetComponent<Level9>().enabled = true;


            Drones[Drone_int].transform.position = DronesPos[21].transform.position;
            Drones[Drone_int].transform.rotation = DronesPos[21].transform.rotation;

            info_text.text = "INJECT POISON IN WATERCOOLER";

            ObjText.text = "MISSION: INJECT POISON";

            LevelSelected_Text.text = "LEVEL 22";

            TRDes_text.text = ObjText.text;

        }


        // Level 9


        else if (levelSelection == 23)
        {
            Levels[8].SetActive(true);

            Drones[Drone_int].GetComponent<level10>().enabled = true;

            Drones[Drone_int].transform.position = DronesPos[22].transform.position;
            Drones[Drone_int].transform.rotation = DronesPos[22].transform.rotation;

            info_text.text = "BE CAREFUL FROM LASERS AND PICKUP BRIEFCASE";

            LevelSelected_Text.text = "LEVEL 23";

            ObjText.text = "MISSION: PICKUP BRIEFCASE";

            TRDes_text.text = ObjText.text;
        }


        else if (levelSelection == 24)
        {
            Levels[8].SetActive(true);

            Drones[Drone_int].GetComponent<level10>().enabled = true;


            Drones[Drone_int].transform.position = DronesPos[23].transform.position;
            Drones[Drone_int].transform.rotation = DronesPos[23].transform.rotation;

            info_text.text = "AVOID FROM LASERS AND BRING BRIEFCASE FROM BUILDING";

            ObjText.text = "MISSION: BRING BRIEFCASE";

            LevelSelected_Text.text = "LEVEL 24";

            TRDes_text.text = ObjText.text;

        }



        // Level 10

        else if (levelSelection == 25)
        {
            Levels[9].SetActive(true);

            Drones[Drone_int].GetComponent<Level11>().enabled = true;


            Drones[Drone_int].transform.position = DronesPos[24].transform.position;
            Drones[Drone_int].transform.rotation = DronesPos[24].transform.rotation;

            ObjText.text = "MISSION: PICKUP THE BOMB";

            LevelSelected_Text.text = "LEVEL 25";

            info_text.text = "FIND THE BOMB AND PICK IT UP";


            TRDes_text.text = ObjText.text;

        }



        else if (levelSelection == 26)
        {
            Levels[9].SetActive(true);

            Drones[Drone_int].GetComponent<Level11>().enabled = true;


            Drones[Drone_int].transform.position = DronesPos[25].transform.position;
            Drones[Drone_int].transform.rotation = DronesPos[25].transform.rotation;

            info_text.text = "PLANT THE BOMB AT CERTAIN POINT";

            LevelSelected_Text.text = "LEVEL 26";

            ObjText.text = "MISSION: PLANT THE BOMB";



            TRDes_text.text = ObjText.text;

        }

        else if (levelSelection == 27)
        {
            Levels[9].SetActive(true);

            Drones[Drone_int].GetComponent<Level11>().enabled = true;

            Drones[Drone_int].transform.position = DronesPos[26].transform.position;
            Drones[Drone_int].transform.rotation = DronesPos[26].transform.rotation;

            info_text.text = "EXIT FROM BUILDING";

            LevelSelected_Text.text = "LEVEL 27";

            ObjText.text = "MISSION: EXIT FROM BUILDING";

            TRDes_text.text = ObjText.text;

        }

        else if (levelSelection == 28)
        {
            Levels[10].SetActive(true);

            Drones[Drone_int].GetComponent<level12>().enabled = true;

            Drones[Drone_int].transform.position = DronesPos[27].transform.position;
            Drones[Drone_int].transform.rotation = DronesPos[27].transform.rotation;

            
            info_text.text = "BE CAREFUL FROM ENEMIES AND COLLECT THE EVIDANCE";

            ObjText.text = "MISSION: CAPTURE EVIDANCE";

            LevelSelected_Text.text = "LEVEL 28";



            TRDes_text.text = ObjText.text;



        }

        else if (levelSelection == 29)
        {
            Levels[11].SetActive(true);

            Drones[Drone_int].GetComponent<Level13>().enabled = true;

            Drones[Drone_int].transform.position = DronesPos[28].transform.position;
            Drones[Drone_int].transform.rotation = DronesPos[28].transform.rotation;

            info_text.text = "BE CAREFUL FROM ENEMIES AND COLLECT THE EVIDANCE";

            LevelSelected_Text.text = "LEVEL 29";

            ObjText.text = "MISSION: COMPILE PROOF";

            TRDes_text.text = ObjText.text;

        }

        else if (levelSelection == 30)
        {
            Levels[12].SetActive(true);

            Drones[Drone_int].GetComponent<Level14>().enabled = true;


            Drones[Drone_int].transform.position = DronesPos[29].transform.position;
            Drones[Drone_int].transform.rotation = DronesPos[29].transform.rotation;

            info_text.text = "BE CAREFUL FROM ENEMIES AND COLLECT THE EVIDENCE";

            ObjText.text = "MISSION: COLLECT EVIDANCE";

            LevelSelected_Text.text = "LEVEL 30";

            TRDes_text.text = ObjText.text;

        }

        else if (levelSelection == 31)
        {
            Levels[13].SetActive(true);

            Drones[Drone_int].GetComponent<Level15>().enabled = true;

            Drones[Drone_int].transform.position = DronesPos[30].transform.position;
            Drones[Drone_int].transform.rotation = DronesPos[30].transform.rotation;

            LevelSelected_Text.text = "LEVEL 31";

            info_text.text = "ENTER THE BUILDING. FIND BOMB AND PLANT IT TO CERTAIN POINT";

            ObjText.text = "MISSION: YOU CAN DO IT!";

            TRDes_text.text = ObjText.text;

        }







    }


    /// <summary>
    /// Shows the pause and objectives panels, hides the health bar, timer bar and drone controls,
    /// and disables DroneMovement. _Resume reverses each of these steps.
    /// </summary>
    public void _pause()
    {
        UperBar.SetActive(true);
        AudioListener.pause = true;
        ObjectivesPanel.SetActive(true);


        Drones[Drone_int].GetComponent<DroneMovement>().enabled = false;

        PausePanel.SetActive(true);
        Pause_btn.SetActive(false);


        health_bar.SetActive(false);
        timer_bar.SetActive(false);
        DroneControl_Canvas.SetActive(false);    
        // Near zero rather than exactly 0, so the countdown and any scaled-time wait practically
        // stop while the game is paused.
        Time.timeScale = 0.0000001f;

        // If the "ADS" key is present, this check suppresses the banner here, and the same check
        // guards every banner and interstitial in this class.
        if (!PlayerPrefs.HasKey("ADS"))
        {
            Admob.Instance().showBannerRelative(AdSize.MediumRectangle, AdPosition.BOTTOM_LEFT, 0, "defaultBanner");
        }

    }

    /// <summary>
    /// Undoes _pause, and also closes settings and reactivates the drone object that _setting
    /// deactivated, so it serves as the way back from either panel.
    /// </summary>
    public void _Resume()
    {

        Admob.Instance().removeBanner("defaultBanner");
        UperBar.SetActive(false);
        AudioListener.pause = false;
        ObjectivesPanel.SetActive(false);
        AudioListener.pause = false;
        Drones[Drone_int].GetComponent<DroneMovement>().enabled = true;


        Drones[Drone_int].SetActive(true);

        DroneControl_Canvas.SetActive(true);

        PausePanel.SetActive(false);
        Pause_btn.SetActive(true);

        health_bar.SetActive(true);
        timer_bar.SetActive(true);


        SettingPanel.SetActive(false);
        Time.timeScale = 1;
    }

    /// <summary>
    /// Hides the banner while settings are open and deactivates the whole drone object. In this
    /// class only _Resume reactivates it.
    /// </summary>
    public void _setting()
    {
        Admob.Instance().removeBanner("defaultBanner");


        Drones[Drone_int].GetComponent<DroneMovement>().enabled = false;


        Drones[Drone_int].SetActive(false);

        SettingPanel.SetActive(true);
    }

    /// <summary>
    /// With a gamepad flagged, leaving settings first shows the joystick check panel, and
    /// OnCancelJoyStick then closes both. Otherwise it restores the pause banner and closes
    /// settings. The pause panel stays open on both paths.
    /// </summary>
    public void OnSettingBack()
    {

        if (isGamepadConnected)
        {
            check_joystick();
        }

        else
        {
            if (!PlayerPrefs.HasKey("ADS"))
            {
                Admob.Instance().showBannerRelative(AdSize.MediumRectangle, AdPosition.BOTTOM_LEFT, 0, "defaultBanner");
            }
            SettingPanel.SetActive(false);
        }




    }

    public void _restart()
    {
        // Reloads Gameplay, so Start reads the same level and drone preferences again.
        Time.timeScale = 1;
        StartCoroutine(sceneLoader(true, false, false, "Gameplay"));
    }

    public void _home()
    {
        // sceneLoader restores the time scale itself, so this method needs no reset of its own.
        StartCoroutine(sceneLoader(true, false, false, "MainMenu"));
    }

    public void LevelSelection_Home()
    {
        Time.timeScale = 1;

        StartCoroutine(sceneLoader(true, true,true,  "MainMenu"));
    }

    public void _NextLevel()
    {
        Time.timeScale = 1;
        // Advances the level and stores it under "level"; the reloaded Gameplay scene reads it
        // back in Start. Example: finishing level 9 stores 10.
        levelSelection++;

            // A separate MenuHandler is created here only to pass the new level number to its
            // analytics check.
            MenuHandler _menuHandler = new MenuHandler();
            _menuHandler.OnCheck_LevelAnalytics(levelSelection);

        PlayerPrefs.SetInt("level", levelSelection);

        StartCoroutine(sceneLoader(true, false,true,  "Gameplay"));
    }

    public void RateUs()
    {
        Application.OpenURL("market://details?id=YOUR_APP_ID");
    }

    /// <summary>
    /// Makes the chosen graphics button non-interactable and swaps which of the two graphicsBtn
    /// objects is visible. The value 2 selects button 0, the value 0 selects button 1, and any
    /// other value changes nothing.
    /// </summary>
    public void OnGraphicsChange(int i)
    {



        if (i == 2)
        {
            _graphics_selected_btn[0].interactable = false;
            _graphics_selected_btn[1].interactable = true;

            graphicsBtn[1].SetActive(false);
            graphicsBtn[0].SetActive(true);

        }

        else if (i == 0)
        {
            _graphics_selected_btn[0].interactable = true;
            _graphics_selected_btn[1].interactable = false;

            graphicsBtn[0].SetActive(false);
            graphicsBtn[1].SetActive(true);

        }

    }

    public IEnumerator LevelComplete()
    {

        // A running count of completions across sessions, which is also sent as the analytics
        // event value.
        int data = PlayerPrefs.GetInt("Level_Complete");

        data++;

        PlayerPrefs.SetInt("Level_Complete", data);

        print("Level_Complete");

        string eventName = "Level Complete";

        Dictionary<string, object> eventData = new Dictionary<string, object>();
        eventData.Add("Level Complete ", data);
        Analytics.CustomEvent(eventName, eventData);


        DroneControl_Canvas.SetActive(false);

        Pause_btn.SetActive(false);

        health_bar.SetActive(false);
        timer_bar.SetActive(false);
        // isDroneStop and istimer stop the drone and the countdown, and audio stays paused through
        // the end panels.
        isDroneStop = true;
        istimer = true;
        AudioListener.pause = true;


        Pause_btn.SetActive(false);

        // The score doubles the remaining seconds and the health, truncates each, and adds a 500
        // bonus. Example: 95.7 seconds and health 80 give 191 and 160, for a total of 851.
        timer_count *= 2;

        DroneGameHandler.health_counter *= 2;

        timer_count = (int)timer_count;

        DroneGameHandler.health_counter = (int)DroneGameHandler.health_counter;

        // The "000" format pads to three digits, so 45 is shown as 045.
        timerCal.text = timer_count.ToString("000");

        healthCal.text = DroneGameHandler.health_counter.ToString();


        int total = (int)timer_count + (int)DroneGameHandler.health_counter + 500;


        TotalCal.text = total.ToString();


        LevelSelected_Text.text = "LEVEL COMPLETED";


        Drones[Drone_int].GetComponent<DroneMovement>().enabled = false;



        // FreezeAll locks the rigidbody's position and rotation, so the drone cannot drift while
        // the end panel is up.
        Drones[Drone_int].GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;



        Level_com_show.SetActive(true);

        // Half speed for the completion effect. WaitForSeconds counts scaled time, so this
        // 0.5-second wait lasts about one real second.
        Time.timeScale = 0.5f;

        yield return new WaitForSeconds(0.5f);

        // Shows an interstitial only when ads are not removed and isAdsReady is set. The first ad
        // source that reports ready is used, and after the Admob interstitial is shown a new one
        // is loaded.
        if (!PlayerPrefs.HasKey("ADS") && isAdsReady)
        {


            if (Advertisement.IsReady())
            {
                Advertisement.Show();
            }

            else if (Admob.Instance().isInterstitialReady())
            {
                Admob.Instance().showInterstitial();
                Admob.Instance().loadInterstitial();
            }

        }


        // Raises the unlocked level to the one just finished; a lower number never lowers the
        // stored value.
        if (PlayerPrefs.GetInt("LevelUnlock") < PlayerPrefs.GetInt("level"))
        {
            PlayerPrefs.SetInt("LevelUnlock", PlayerPrefs.GetInt("level"));
        }

        print("Level Complete Counter ");


        // The score is added to the saved money, which OnCancel_info reads for the money display
        // at the next start.
        int money = PlayerPrefs.GetInt("money") + total;

        PlayerPrefs.SetInt("money", money);

        print(PlayerPrefs.GetInt("money") + "current money");


        // Time is still at half speed, so this wait lasts about two real seconds.
        yield return new WaitForSeconds(1);

        if (!PlayerPrefs.HasKey("ADS"))
        {
            Admob.Instance().showBannerRelative(AdSize.MediumRectangle, AdPosition.BOTTOM_LEFT, 0, "defaultBanner");
        }


       


        UperBar.SetActive(true);
        ObjectivesPanel.SetActive(true);
        Level_com_show.SetActive(false);
        // Near-zero time holds the scene while the complete panel is shown. Leaving goes through
        // sceneLoader, which restores normal speed.
        Time.timeScale = 0.000001f;
        LevelCompletePanel.SetActive(true);



    }
    public IEnumerator LevelFaild()
    {
        // A running count of failures across sessions, which is also sent as the analytics event
        // value.
        int data = PlayerPrefs.GetInt("Level_Failed");
        
        data++;

        PlayerPrefs.SetInt("Level_Failed", data);

        print("Level_Failed");

        string eventName = "Level Failed";

        Dictionary<string, object> eventData = new Dictionary<string, object>();
        eventData.Add("Level Failed ", data);
        Analytics.CustomEvent(eventName, eventData);

        DroneControl_Canvas.SetActive(false);

        Pause_btn.SetActive(false);

        health_bar.SetActive(false);
        timer_bar.SetActive(false);
        isDroneStop = true;
        istimer = true;
        Pause_btn.SetActive(false);

        // This heading replaces the level label while the failure effect plays.
        LevelSelected_Text.text = "STAY STEALTHFUL";

        Level_failed_show.SetActive(true);

        Drones[Drone_int].GetComponent<DroneMovement>().enabled = false;

        Drones[Drone_int].GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;


        // Unlike LevelComplete, this method does not change the time scale before waiting, so at
        // normal speed each 3-second wait lasts three real seconds.
        yield return new WaitForSeconds(3f);
        // Example: the first failure raises the count to 1 and shows nothing. The second raises it
        // to 2, shows an ad if one is ready, and resets the count to 0.
        isAds_counterReady++;

        if (!PlayerPrefs.HasKey("ADS") && isAds_counterReady > 1)
        {
            isAds_counterReady = 0;
            if (Advertisement.IsReady())
            {
                Advertisement.Show();
            }

            else if (Admob.Instance().isInterstitialReady())
            {
                Admob.Instance().showInterstitial();
                Admob.Instance().loadInterstitial();
            }
        }


        yield return new WaitForSeconds(3f);

        if (!PlayerPrefs.HasKey("ADS"))
        {
            Admob.Instance().showBannerRelative(AdSize.MediumRectangle, AdPosition.BOTTOM_LEFT, 0, "defaultBanner");
        }


        UperBar.SetActive(true);

        // Audio is paused only here, after both waits, whereas LevelComplete pauses it at once.
        AudioListener.pause = true;


        Level_failed_show.SetActive(false);

        Levelfaildpanel.SetActive(true);
        ObjectivesPanel.SetActive(true);

        Time.timeScale = 0.00001f;



    }

    /// <summary>
    /// Shows the mission briefing after a one-second scaled wait and then nearly stops time until
    /// OnCancel_info restores it.
    /// </summary>
    public IEnumerator Information()
    {

        yield return new WaitForSeconds(1f);


        Information_panel.SetActive(true);
        Time.timeScale = 0.0000001f;
    }

    /// <summary>
    /// Starts actual play. It unpauses audio, displays the saved money, shows the HUD and drone
    /// controls, and sets islevelStart so that Escape can pause.
    /// </summary>
    public void OnCancel_info()
    {
        AudioListener.pause = false;
      

        _menuHandler._currMoney = PlayerPrefs.GetInt("money");

        CurrentText.text = _menuHandler._currMoney.ToString();

        islevelStart = true;
        DroneControl_Canvas.SetActive(true);

        Pause_btn.SetActive(true);

        health_bar.SetActive(true);
        timer_bar.SetActive(true);



        Information_panel.SetActive(false);
        Time.timeScale = 1;
    }

    public void _control(int cnt)
    {
        // Stored in the static MenuHandler.Control_Int, so Start applies the same mode after the
        // next scene load.
        MenuHandler.Control_Int = cnt;

        // Each button is made interactable while the selected one stays disabled, which marks the
        // current mode.
        for (int i = 0; i < control_btn.Length; i++)
        {


            control_btn[i].interactable = true;
            control_btn[cnt].interactable = false;

        }

        switch (MenuHandler.Control_Int)
        {

            // Modes 0 and 1 share the forward, side and rotation values and both show Controls[4].
            // Mode 1 uses smaller vertical forces, 250 up and -150 down, against 350 and -200.
            case 0:

                ChangeControls(350, 300, 350, -200, 2, 0.93F);

                isGamepadConnected = false;

                DroneMovementScript.isGamePad_Active = false;

                Controls[0].SetActive(true);
                Controls[1].SetActive(false);
                Controls[2].SetActive(false);
                Controls[3].SetActive(false);
                Controls[4].SetActive(true);




                break;

            case 1:
                ChangeControls(350, 300, 250, -150, 2, 0.93F);


                isGamepadConnected = false;
                DroneMovementScript.isGamePad_Active = false;




                Controls[0].SetActive(false);
                Controls[1].SetActive(true);
                Controls[2].SetActive(false);
                Controls[3].SetActive(false);
                Controls[4].SetActive(true);


                break;


            case 2:

                // Tilt mode uses the lowest speeds and a slow-down time of 0.5, hides Controls[4],
                // and recalibrates tilt input through ControlFreak2.
                ChangeControls(200, 60, 200, -60, 1, 0.50F);


                isGamepadConnected = false;
                DroneMovementScript.isGamePad_Active = false;

                Controls[0].SetActive(false);
                Controls[1].SetActive(false);
                Controls[2].SetActive(true);
                Controls[3].SetActive(false);
                Controls[4].SetActive(false);
                CF2Input.CalibrateTilt();

                break;



            // Gamepad

            case 3:


                // Gamepad mode does not reset isGamepadConnected; Configuration_gamePad sets it
                // from the names of the attached joysticks.
                ChangeControls(500, 300, 350, -200, 3, 0.95F);


                DroneMovementScript.isGamePad_Active = true;

                Controls[0].SetActive(false);
                Controls[1].SetActive(false);
                Controls[2].SetActive(false);
                Controls[3].SetActive(true);
                Controls[4].SetActive(false);

                Configuration_gamePad();

                break;


        }


    }

    /// <summary>
    /// Writes the movement tuning into DroneMovementScript. The arguments are, in order: forward
    /// speed, side amount, upward hover force, downward hover force (given as a negative value),
    /// rotation amount and slow-down time.
    /// </summary>
    public void ChangeControls(float f_speed,float S_speed,float U_Speed,float D_Speed,float R_speed,float SlowD)
    {
        DroneMovementScript.movementForwardSpeed = f_speed;

        DroneMovementScript.sideMovementAmount = S_speed;

        DroneMovementScript.forceUpHover = U_Speed;

        DroneMovementScript.forceDownHover = D_Speed;

        DroneMovementScript.rotationAmount = R_speed;

        DroneMovementScript.slowDownTime = SlowD;

    }




    /// <summary>
    /// isGamepadConnected is true when any name in the list is not empty; empty names are free
    /// slots.
    /// </summary>
    void Configuration_gamePad()
    {
        //If controller connected 
        string[] names = Input.GetJoystickNames();
        // Cleared first, so an earlier scan cannot leave it true when no gamepad is found now.
        isGamepadConnected = false;
        for (int x = 0; x < names.Length; x++)
        {
            if (!string.IsNullOrEmpty(Input.GetJoystickNames()[x]))
            {
                isGamepadConnected = true;


                print(" Controler " + x + " Connected : Name " + names[x]);



                // Only these two exact names set gamePadCounter, to 1 and 2 respectively; any
                // other name leaves its earlier value.
                if (names[x] == "Wireless Controller")
                {
                    DroneMovementScript.gamePadCounter = 1;
                }

                if (names[x] == "XBOX 360 For Windows (Controller)")
                {
                    print(" XBOX 360 connected ");

                    DroneMovementScript.gamePadCounter = 2;
                }


               

            }
        }
    }


    public void check_joystick()
    {

        check_joystick_panel.SetActive(true);
            
       
    }

    /// <summary>
    /// Closes settings and the check panel together; the pause panel stays open behind them.
    /// </summary>
    public void OnCancelJoyStick()
    {
        SettingPanel.SetActive(false);
        check_joystick_panel.SetActive(false);
    }

    public void OnIAP()
    {


        IAPPanel.SetActive(true);
    }

    public void OnBackIAP()
    {

        IAPPanel.SetActive(false);


    }

    /// <summary>
    /// Starts the fade animation and restores normal time before waiting, because WaitForSeconds
    /// counts scaled time and would barely advance at the near-zero scales the panels use. It then
    /// passes the two flags to MenuHandler and loadingScript and loads the scene after 0.8 seconds.
    /// </summary>
    IEnumerator sceneLoader(bool anim ,bool _isLevelPanelActive ,bool _isGameplay , string _loadScene)
    {
        faddedAnimation.SetBool("isFadded", anim);
        Time.timeScale = 1;
        MenuHandler.isLevelPanelActive = _isLevelPanelActive;
        loadingScript.isGameplay = _isGameplay;
        yield return new WaitForSeconds(0.8f);
        SceneManager.LoadScene(_loadScene);
    }
}
