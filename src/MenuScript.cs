/*
 * Runs the game's menus with Unity's immediate-mode GUI and keeps the Photon connection and room
 * membership in step with them. Awake connects and picks a default player name and room name.
 * Update advances the timers, refreshes the HUD fade and handles click-to-spawn. OnGUI draws the
 * page chosen by the static menu value, and each button moves to another page by assigning menu.
 * While the cursor is locked OnGUI draws nothing, and Resume, Back and spawning lock it again. The
 * statics here and on GameManager are the state other scripts share with this menu.
 */
using UnityEngine;
using System.IO;


public class MenuScript : Photon.MonoBehaviour
{
    /// <summary>
    /// Static copy of customSkin, assigned in Awake, so code without a reference to this component
    /// can reach the skin; OnGUI uses its button style for page headers.
    /// </summary>
    public static GUISkin guiSkin;
    public GUISkin customSkin;
    public string playerPrefab;
    public Vector3 playerSpawnPos;
    public Quaternion playerSpawnRot;
    /// <summary>
    /// Seconds spent without a connection: OnGUI sets it back to zero on every connected pass, so
    /// it only grows while connecting, and ShowConnectingGUI picks its message from it.
    /// </summary>
    public float timeWaiting;
    /// <summary>
    /// Spawn cooldown in seconds, lowered every frame in Update and set to maxSpawnTime by each
    /// successful SpawnDebugItem; non-admins can spawn only once it reaches zero or below.
    /// </summary>
    private float spawnTime;
    /// <summary>
    /// Look sensitivity, bounded by the settings slider to 0.025–1 and shown as value times 200
    /// percent, so the default 1 reads 200% and 0.5 reads 100%.
    /// </summary>
    public static float mouseAccl = 1f;
    public static float aimAccl = 0.5f;

    /// <summary>
    /// Recomputed at the start of every OnGUI pass from the debug password and the editor flag, so
    /// it never stays true after the password text changes.
    /// </summary>
    public static bool isAdmin;
    public static bool isInvincible;
    /// <summary>
    /// Amount typed on the debug page; addMoney chooses whether Set cash and Set bank add it or
    /// replace the balance.
    /// </summary>
    private int setMoney;
    private bool addMoney;


    string roomName = string.Empty;
    /// <summary>
    /// Upper bound on the private room name length, enforced by cutting the text after each edit.
    /// </summary>
    int roomNameMax = 32;

    /// <summary>
    /// Seconds since OnUpdateGUI last reset the HUD; once it passes fadeoutTimer (5 s) Update
    /// starts fading GameManager.guiAlpha.
    /// </summary>
    public static float guiFadeoutTimer;
    public static float fadeoutTimer = 5f;
    Vector2 scrollPos = Vector2.zero;
    /// <summary>
    /// Holds the FOV slider value between passes; it is copied from GameManager.fov whenever the
    /// settings page is not open, so the page opens at the current FOV.
    /// </summary>
    float tempFov = 80f;
    /// <summary>
    /// Cooldown in seconds applied after each spawn from the spawn page.
    /// </summary>
    float maxSpawnTime = 20f;
    bool randomToggle = false;
    float randomSlider = 50f;

    /// <summary>
    /// Passed to ConnectUsingSettings, where Photon uses it as the app version that separates
    /// clients into groups, and shown at the top of the credits.
    /// </summary>
    public static string gameVersion = "Just Business Pre-Alpha 006a Pre 2";
    public static string debugPassword = string.Empty;
    public static string debugPasswordCorrect = "<debug-password>";

    bool spawnEntityOnClick;
    string spawnEntity = string.Empty;
    Vector2 scrollVec2;

    /// <summary>
    /// Page selector: 0 main, 1 settings, 2 credits, 2.5 contact, 3 spawn, 4 debug, 5 connection
    /// problem, 6 private server, 7 UI test; a negative value hides the whole menu.
    /// </summary>
    public static float menu; // 0 is main // 1 is graphics settings
    private float debugTimeSet;

    GameObject GameManagerObject;

    /// <summary>
    /// Indexed with Mathf.FloorToInt(menu), so the order must follow the page numbers; 2.5 floors
    /// to 2 and shows the credits header.
    /// </summary>
    string[] menuLabelName = new string[]
    {
        "Main menu",
        "Settings",
        "Credits",
        "Spawn menu",
        "Debug menu",
        "Connection problem",
        "Create private server",
        "New UI testing"
    };
    /// <summary>
    /// When true, a successful spawn goes back to page 0 and locks the cursor; only admins see the
    /// toggle.
    /// </summary>
    bool resumeOnSpawn = true;

    /// <summary>
    /// Subscribes OnHourChanged, whose body is empty, to EventManager.OnHourChanged.
    /// </summary>
    void Start()
    {
        EventManager.OnHourChanged += OnHourChanged;
    }

    /// <summary>
    /// Connects only when not already connected, so loading this component again keeps an existing
    /// connection.
    /// </summary>
    void Awake()
    {
        guiSkin = customSkin;
        if (!PhotonNetwork.connected)
        {
            PhotonNetwork.ConnectUsingSettings(gameVersion);
        }

        // Random.Range with ints excludes the upper bound, so the fallback name is "Player" plus a
        // number from 10000 to 99999, always five digits.
        PhotonNetwork.playerName = PlayerPrefs.GetString("playerName", "Player" + Random.Range(10000, 100000));
        // Default private room name, also excluding its bound, so the suffix runs from 1 to 99998.
        roomName = "Private Server " + Random.Range(1, 99999);
    }

    void Update()
    {
        timeWaiting += Time.deltaTime;

        // Only the sign matters, so the value is allowed to keep falling below zero.
        spawnTime -= Time.deltaTime;


        // Keeps the HUD visible while the shown cash still differs from the real cash, while
        // displayed health differs from real health in steps of 5, or while the cursor is free.
        // For example, health 73 gives round(14.6)·5 = 75, and a lerped 77 also gives
        // round(15.4)·5 = 75, so nothing refreshes; at 78, round(15.6)·5 = 80 differs.
        if (!(Mathf.Floor((float)GameManager.cashLerp) == GameManager.cash) || !(Mathf.Round(GameManager.playerHealthLerp * 0.2f) * 5 == Mathf.Round(GameManager.playerHealth * 0.2f) * 5) || Screen.lockCursor == false)
        {
            OnUpdateGUI();
        }

        guiFadeoutTimer += Time.deltaTime;
        if (guiFadeoutTimer >= fadeoutTimer)
        {
            // Fades 0.01 per frame rather than per second, so a full fade from 1 takes 100 frames,
            // faster at higher frame rates.
            GameManager.guiAlpha = Mathf.MoveTowards(GameManager.guiAlpha, 0f, 1f / 100f);
        }


        if (spawnEntityOnClick)
        {
            // Click-spawning works only while GameManager.CursorLocked() reports true, so clicks
            // on menu widgets never spawn anything.
            if (GameManager.CursorLocked())
            {
                if (Input.GetButtonDown("Fire1"))
                {
                    RaycastHit hit;
                    // The ray goes through the screen centre, where the crosshair sits, not
                    // through the mouse position.
                    Ray ray = CameraScript.gameCamera.camera.ScreenPointToRay(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f));

                    if (Physics.Raycast(ray, out hit, Mathf.Infinity))
                    {
                        // Object.Instantiate creates the object on this client only; the path is
                        // relative to Resources with no extension, in the form built from the
                        // prefab list on the debug page.
                        Instantiate(Resources.Load(spawnEntity), hit.point, Quaternion.identity);
                    }
                }
            }
        }
    }

    void OnGUI()
    {
        GUI.skin.settings.cursorFlashSpeed = 0.75f;

        // The editor always counts as admin, whatever password is typed.
        isAdmin = debugPassword == debugPasswordCorrect || Application.isEditor;
        if (!PhotonNetwork.connectedAndReady)
        {
            Screen.lockCursor = false;
        }

        // Unlocking the cursor is what opens the menu: while it is locked, or menu is negative,
        // nothing below is drawn.
        if (Screen.lockCursor == true || menu < 0)
            return;

        GameManager.StartGUI();

        // After OnDisconnectedFromPhoton sets page 5, this pushes the wait past the 15-second
        // threshold, so ShowConnectingGUI shows its long message and the Quit button at once.
        if (menu == 5f && timeWaiting < 16)
        {
            timeWaiting = 16f;
        }

        // The connecting screen closes the vertical group and area itself and returns before any
        // other page can draw.
        if (!PhotonNetwork.connectedAndReady)
        {
            ShowConnectingGUI();
            GUILayout.EndVertical();
            GUILayout.EndArea();

            Screen.lockCursor = false;
            return;
        }

        timeWaiting = 0f;


        if (PhotonNetwork.room != null)
        {

            // Pause menu shown in a room. Because the page checks below run in the same pass,
            // choosing Spawn or Debug draws that page straight away.
            if (Screen.lockCursor == false && menu == 0)
            {
                if (GUILayout.Button("Resume"))
                {
                    Screen.lockCursor = true;
                    menu = 0;
                }
                if (GUILayout.Button("Spawn"))
                {
                    menu = 3;
                }
                if (GUILayout.Button("Debug"))
                {
                    menu = 4;
                }
                if (GameManager.player != null)
                {
                    if (GUILayout.Button("Suicide"))
                    {
                        // Deals 100 damage to the local player through PlayerCreated.DoDamage,
                        // then returns to play.
                        GameManager.player.GetComponent<PlayerCreated>().DoDamage(100f);
                        Screen.lockCursor = true;
                        menu = 0;
                    }
                }
                if (GUILayout.Button("Quit"))
                {
                    CameraScript.SetCameraParent(null);
                    // The chat message is sent before LeaveRoom, while this client can still reach
                    // the other players in the room.
                    ChatScript.pv.RPC("SendChatMessage", PhotonTargets.All, "left the room");
                    PhotonNetwork.LeaveRoom();
                    Destroy(GameManager.player);
                }
                GameManager.EndGUI();
            }
        }

        if (PhotonNetwork.room == null)
        {
            GUILayout.Label(menuLabelName[Mathf.FloorToInt(menu)], guiSkin.button);
        }

        if (menu == 0f && PhotonNetwork.room == null)
        {

            GUILayout.BeginHorizontal();
            GUILayout.Label("Player name:", GUILayout.Width(125f));
            GUI.color = Color.white;

            int maxNameChar = 16;
            // The field is drawn only while the name has 16 characters or fewer, or while
            // Backspace is held; a longer paste, say 20 characters, is cut to 16 just below.
            if (GameManager.playerName.Length <= maxNameChar || Input.GetKey(KeyCode.Backspace))
            {
                GameManager.playerName = GUILayout.TextField(GameManager.playerName);
            }

            if (GameManager.playerName.Length > maxNameChar)
                GameManager.playerName = GameManager.playerName.Remove(maxNameChar);

            // GUI.changed is set by any control drawn earlier in this pass, and the name field is
            // the first control on this page, so the name is saved whenever it is edited.
            if (GUI.changed)
            {
                PlayerPrefs.SetString("playerName", GameManager.playerName);
            }
            GUILayout.EndHorizontal();

            bool validName = true;

            // validName turns false only when the name contains a space; no other character is
            // checked.
            for (int i = 0; i < GameManager.playerName.Length; i++)
            {
                if (GameManager.playerName.Substring(i, 1) == " ")
                {
                    validName = false;
                    break;
                }
            }

            if (validName && GameManager.playerName != string.Empty)
            {
                GUILayout.Label("Default server list", GUILayout.Width(250f));
                GUILayout.BeginHorizontal();
                GUILayout.Label("Just Business server 1", GUILayout.Width(250f));
                GUI.color = Color.white;
                if (GUILayout.Button("Join"))
                {
                    // Both default servers are fixed room names with 20 slots; the first player to
                    // join one creates it.
                    PhotonNetwork.JoinOrCreateRoom("$defaultserver_US1", new RoomOptions() { maxPlayers = 20 }, TypedLobby.Default);
                }
                GUILayout.EndHorizontal();

                GUILayout.BeginHorizontal();
                GUILayout.Label("Just Business server 2", GUILayout.Width(250f));
                GUI.color = Color.white;
                if (GUILayout.Button("Join"))
                {
                    PhotonNetwork.JoinOrCreateRoom("$defaultserver_US2", new RoomOptions() { maxPlayers = 20 }, TypedLobby.Default);
                }
                GUILayout.EndHorizontal();

                GUILayout.Space(15f);

                if (GUILayout.Button("Create private server..."))
                {
                    menu = 6f;
                }
            }
            if (!validName)
                GUILayout.Label("<color=red>You can only use numbers, letters and symbols.</color>");
            if (GameManager.playerName == string.Empty)
                GUILayout.Label("<color=red>Type a username.</color>");

            GUILayout.Space(15f);

            GUI.color = Color.white;
            if (GUILayout.Button("Settings"))
            {
                menu = 1f;
            }

            GUILayout.BeginHorizontal();
            GUI.color = Color.white;
            if (GUILayout.Button("Subreddit"))
            {
                Application.OpenURL("https://community.brightline.example/");
            }
            if (GUILayout.Button("Facebook"))
            {
                Application.OpenURL("https://facebook.brightline.example/");
            }
            if (GUILayout.Button("Twitter"))
            {
                Application.OpenURL("https://twitter.brightline.example/");
            }
            if (GUILayout.Button("YouTube"))
            {
                Application.OpenURL("https://video.brightline.example/");
            }
            GUILayout.EndHorizontal();

            GUI.color = Color.white;
            if (GUILayout.Button("Credits"))
            {
                menu = 2f;
            }
            // The UI test page can only be reached from the editor.
            if (Application.isEditor)
            {
                GUILayout.Space(15f);
                if (GUILayout.Button("New UI testing"))
                {
                    menu = 7f;
                }
            }
            GUILayout.Space(15f);
            GUI.color = new Color(0.85f, 0.7f, 0f);
            if (GUILayout.Button("Quit"))
            {
                Application.Quit();
            }

            GUI.color = Color.white;

        }

        // Syncs the slider value from the live FOV while settings are closed, so a change made
        // elsewhere is not overwritten when the page opens.
        if (menu != 1)
            tempFov = GameManager.fov;
        if (menu == 1f)
        {
            GUILayout.Label("Graphics Quality");
            GUI.color = Color.white;
            GUILayout.BeginHorizontal("box");
            // A quality toggle returns true every pass while its level is active, so the active
            // level is applied again on each pass, and clicking another toggle switches to that
            // level. Clicking the active toggle returns false and changes nothing.
            if (GUILayout.Toggle(QualitySettings.GetQualityLevel().Equals(4), "Ultra"))
            {
                QualitySettings.SetQualityLevel(4, true);
            }
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal("box");
            if (GUILayout.Toggle(QualitySettings.GetQualityLevel().Equals(3), "High"))
            {
                QualitySettings.SetQualityLevel(3, true);
            }
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal("box");
            if (GUILayout.Toggle(QualitySettings.GetQualityLevel().Equals(2), "Medium"))
            {
                QualitySettings.SetQualityLevel(2, true);
            }
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal("box");
            if (GUILayout.Toggle(QualitySettings.GetQualityLevel().Equals(1), "Laptop"))
            {
                QualitySettings.SetQualityLevel(1, true);
            }
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal("box");
            if (GUILayout.Toggle(QualitySettings.GetQualityLevel().Equals(0), "Mac"))
            {
                QualitySettings.SetQualityLevel(0, true);
            }
            GUILayout.EndHorizontal();

            GUILayout.Space(15f);

            GUI.color = Color.white;
            if (AudioListener.volume != 0)
            {
                GUILayout.Label("Volume (" + Mathf.Round(AudioListener.volume * 100f) + "%)");
            }
            else
            {
                GUILayout.Label("Volume (off)");
            }
            GUI.color = Color.white;
            // The slider result snaps to steps of 0.05: dragging to 0.43 gives 8.6·20 rounded to
            // 9, so 0.45.
            AudioListener.volume = Mathf.Round(GUILayout.HorizontalSlider(Mathf.Round(AudioListener.volume * 100) / 100f, 0f, 1f) * 20) / 20;
            GUILayout.Label("Mouse");
            GUILayout.Label("Sensitivity (" + Mathf.Round(mouseAccl * 200) + "%)");
            GUI.color = Color.white;
            // The value is rounded to steps of 0.005 before drawing, which keeps the shown
            // percentage a whole number (1% per step) from 5% to 200%.
            mouseAccl = GUILayout.HorizontalSlider(Mathf.Round(mouseAccl * 200) / 200, 0.025f, 1f);
            GUILayout.Label("Sensitivity when aiming (" + Mathf.Round(aimAccl * 200) + "%)");
            GUI.color = Color.white;
            aimAccl = GUILayout.HorizontalSlider(Mathf.Round(aimAccl * 200) / 200, 0.025f, 1f);

            // Applies the value the slider returned on the previous pass, held in tempFov.
            GameManager.fov = tempFov;
            GameManager.setFov = tempFov;
            if (GameManager.fov == 80)
                GUILayout.Label("FOV: " + GameManager.fov + " (Default)");
            else if (GameManager.fov == 60)
                GUILayout.Label("FOV: " + GameManager.fov + " (Minecraft pro)");
            else if (GameManager.fov == 120)
                GUILayout.Label("FOV: " + GameManager.fov + " (Quake pro)");
            else if (GameManager.fov >= 78 && GameManager.fov <= 82)
            {
                GameManager.fov = 80f;
                GUILayout.Label("FOV: " + GameManager.fov + " (Default)");
            }
            else
                GUILayout.Label("FOV: " + GameManager.fov);


            GUI.color = Color.white;
            // The slider starts from the possibly snapped FOV and is rounded to whole degrees from
            // 60 to 120.
            tempFov = Mathf.Round(GUILayout.HorizontalSlider(GameManager.fov, 60, 120));
            GUILayout.Space(15f);

            if (GUILayout.Button("Back"))
            {
                menu = 0f;
            }

            // The settings are saved on every pass while this page is open, not only when Back is
            // pressed.
            PlayerPrefs.SetFloat("mouseAccl", mouseAccl);
            PlayerPrefs.SetFloat("aimAccl", aimAccl);
            PlayerPrefs.SetFloat("fov", GameManager.setFov);
        }

        if (menu == 2f)
        {
            GUILayout.Label(gameVersion + "\n\nGame by the Brightline Studios team\n\nProgramming:\nAlex Doe\n\n3D Modeling:\nSam Roe\nJamie K\nAlex Doe\n\nIdeas:\nSam Roe\nAlex Doe\nPre-Alpha testers\n\nInspired by Sub Rosa");

            GUILayout.Space(15f);

            GUI.color = Color.white;
            if (GUILayout.Button("Contact Brightline"))
            {
                // 2.5 opens the contact page, which is drawn only outside a room and goes back to
                // credits.
                menu = 2.5f;
            }

            GUILayout.Space(15f);
            GUI.color = Color.white;
            if (GUILayout.Button("Back"))
            {
                menu = 0f;
            }
        }

        if (menu == 3f)
        {
            GUI.color = Color.white;

            // Admins skip the cooldown, so the countdown is shown only to other players.
            if (spawnTime > 0f && !isAdmin)
            {
                GUILayout.Label("Wait " + spawnTime.ToString("n2") + " more seconds");
            }
            else
            {
                GUILayout.Label("Spawn item");
            }

            // Vehicles, the boat, the briefcase, the key and the gravity gun are offered only to
            // admins; everything after them is open to all, subject to the cooldown.
            if (isAdmin && GUILayout.Button("Spawn Folks' Swaggin' Bunny"))
            {
                SpawnDebugItem("Vehicles/FolksSwagginBunny");
            }
            if (isAdmin && GUILayout.Button("Spawn heli"))
            {
                SpawnDebugItem("Vehicles/HueyLewis");
            }
            if (isAdmin && GUILayout.Button("Spawn boat"))
            {
                SpawnDebugItem("Boat");
            }
            if (isAdmin && GUILayout.Button("Spawn briefcase"))
            {
                SpawnDebugItem("Items/Briefcase");
            }
            if (isAdmin && GUILayout.Button("Spawn key"))
            {
                SpawnDebugItem("Items/Key");
            }
            if (isAdmin && GUILayout.Button("Spawn gravity gun"))
            {
                SpawnDebugItem("Editor/GravityGun");
            }
            if (GUILayout.Button("Spawn small Litemag"))
            {
                SpawnDebugItem("Items/LightmagSmall");
            }
            if (GUILayout.Button("Spawn large Litemag"))
            {
                SpawnDebugItem("Items/LightmagLarge");
            }
            if (GUILayout.Button("Spawn heavy Litemag"))
            {
                SpawnDebugItem("Items/LightmagHeavy");
            }
            if (GUILayout.Button("Spawn UMP"))
            {
                SpawnDebugItem("Weapons/UMP");
            }
            if (GUILayout.Button("Spawn Mac 10"))
            {
                SpawnDebugItem("Weapons/Mac10");
            }
            if (GUILayout.Button("Spawn AR15"))
            {
                SpawnDebugItem("Weapons/AR15");
            }
            if (GUILayout.Button("Spawn SMG"))
            {
                SpawnDebugItem("Weapons/SMG");
            }
            if (GUILayout.Button("Spawn shotgun"))
            {
                SpawnDebugItem("Weapons/Shotgun");
            }
            if (GUILayout.Button("Spawn pistol"))
            {
                SpawnDebugItem("Weapons/Pistol");
            }
            if (GUILayout.Button("Spawn flare gun"))
            {
                SpawnDebugItem("Weapons/Flaregun");
            }
            if (GUILayout.Button("Spawn smoke grenade"))
            {
                SpawnDebugItem("Weapons/grenadeSmoke");
            }
            if (GUILayout.Button("Spawn flash grenade"))
            {
                SpawnDebugItem("Weapons/grenadeFlash");
            }
            if (GUILayout.Button("Spawn HE grenade"))
            {
                SpawnDebugItem("Weapons/grenadeHE");
            }
            if (GUILayout.Button("Spawn Molotov Cocktail"))
            {
                SpawnDebugItem("Weapons/Molotov");
            }
            if (GUILayout.Button("Spawn C4"))
            {
                SpawnDebugItem("Weapons/Wallcharge");
            }

            if (isAdmin)
                resumeOnSpawn = GUILayout.Toggle(resumeOnSpawn, "Resume on spawn");
            if (GUILayout.Button("Back"))
            {
                menu = 0f;
                Screen.lockCursor = true;
            }
            GameManager.EndGUI();
        }

        if (menu == 4f)
        {
            GUI.color = Color.white;
            // Picks the mask character for the password field: 'x' while the text is wrong and a
            // check mark once it matches; the starting "e" is always replaced.
            string showPwTxt = "e";
            if (debugPassword != debugPasswordCorrect)
            {
                showPwTxt = "x";
            }
            else
            {
                showPwTxt = "✓";
            }

            debugPassword = GUILayout.PasswordField(debugPassword, showPwTxt[0]);

            
            if (isAdmin)
                GameManager.debug = GUILayout.Toggle(GameManager.debug, "Debug mode");


            // The debug tools appear in the editor, or with the correct password and debug mode
            // both on.
            if ((debugPassword == debugPasswordCorrect && GameManager.debug == true) || Application.isEditor)
            {
                GUILayout.Label("Time: " + DaylightCycle.time);
                GUILayout.BeginHorizontal();
                GUI.color = Color.white;
                // The field redraws the parsed value on every pass, and float.TryParse writes 0 on
                // failure, so clearing the box or typing a lone "-" resets it to 0.
                float.TryParse(GUILayout.TextField(debugTimeSet.ToString()), out debugTimeSet);
                if (GUILayout.Button("Set time"))
                {
                    DaylightCycle.time = debugTimeSet;
                }
                GUILayout.EndHorizontal();
                // Lets the time be dragged from -12 to 12; the slider draws the current
                // DaylightCycle.time on each pass.
                DaylightCycle.time = GUILayout.HorizontalSlider(DaylightCycle.time, -12f, 12f);
                GUILayout.BeginHorizontal();
                // Same parse-every-pass pattern for the day and night time speeds: text that does
                // not parse sets the speed to 0 right away.
                float.TryParse(GUILayout.TextField(DaylightCycle.timeSpeedD.ToString()), out DaylightCycle.timeSpeedD);
                float.TryParse(GUILayout.TextField(DaylightCycle.timeSpeedN.ToString()), out DaylightCycle.timeSpeedN);
                GUILayout.EndHorizontal();

                GUILayout.BeginHorizontal();
                if (GUILayout.Button("Smack camera (no bobble)"))
                {
                    // Random.Range with ints gives -30 to 29 on each axis.
                    CameraScript.SetCameraLerpRotationOffset(new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), Random.Range(-30, 30)));
                }
                if (GUILayout.Button("Smack camera (bobble)"))
                {
                    CameraScript.SetCameraBobbleLerpRotationOffset(new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), Random.Range(-30, 30)));
                }
                GUILayout.EndHorizontal();

                isInvincible = GUILayout.Toggle(isInvincible, "Invincibility");


                GUILayout.BeginHorizontal();

                // Same pattern as the time field: text that does not parse sets the amount to 0.
                int.TryParse(GUILayout.TextField(setMoney.ToString()), out setMoney);
                if (GUILayout.Button("Set cash"))
                {
                    // With setMoney 500 and cash 1200, Add money gives 1700; otherwise the cash
                    // becomes 500.
                    if (addMoney)
                    {
                        GameManager.cash += setMoney;
                    }
                    else
                    {
                        GameManager.cash = setMoney;
                    }
                }
                if (GUILayout.Button("Set bank"))
                {
                    if (addMoney)
                    {
                        GameManager.bank += setMoney;
                    }
                    else
                    {
                        GameManager.bank = setMoney;
                    }
                }
                addMoney = GUILayout.Toggle(addMoney, "Add money");
                GUILayout.EndHorizontal();

                // Manual HUD alpha; Update still fades it after fadeoutTimer unless the HUD is
                // refreshed.
                GameManager.guiAlpha = GUILayout.HorizontalSlider(GameManager.guiAlpha, 0f, 1f);


                spawnEntityOnClick = GUILayout.Toggle(spawnEntityOnClick, "Spawn entity on click");
                if (spawnEntityOnClick)
                {
                    spawnEntity = GUILayout.TextField(spawnEntity);
                    scrollVec2 = GUILayout.BeginScrollView(scrollVec2);
                    // Reads prefab files from the Resources folder on disk under
                    // Application.dataPath, searching every subfolder.
                    string prefabFolder = Application.dataPath + "/Resources/";

                    DirectoryInfo d = new DirectoryInfo(prefabFolder);

                    FileInfo[] files = d.GetFiles("*.prefab", SearchOption.AllDirectories);
                    GUILayout.Label(Application.dataPath);
                    foreach (FileInfo file in files)
                    {
                        // Turns a full file path into a Resources path: backslashes become
                        // slashes, then the folder prefix is removed, so
                        // ".../Resources/Weapons\UMP.prefab" becomes "Weapons/UMP.prefab", and the
                        // button strips ".prefab" to give "Weapons/UMP".
                        string cleanFilename = file.ToString().Replace("\\", "/").Replace(prefabFolder, string.Empty);

                        if (GUILayout.Button(cleanFilename))
                        {
                            spawnEntity = cleanFilename.Replace(".prefab", string.Empty);
                        }
                    }
                    GUILayout.EndScrollView();
                }
            }


            if (GUILayout.Button("Back"))
            {
                menu = 0f;
                Screen.lockCursor = true;
            }
            GUILayout.EndVertical();
            GUILayout.EndArea();
        }

        // The private server, UI test and contact pages below are drawn only outside a room.
        if (PhotonNetwork.room != null)
            return;


        if (menu == 6)
        {
            GUILayout.Label("Unique server code: ", GUILayout.Width(125f));
            GUI.color = Color.white;
            roomName = GUILayout.TextField(roomName);

            // Cuts the name after every edit; a 40-character paste keeps its first 32 characters.
            if (roomName.Length > roomNameMax)
                roomName = roomName.Remove(roomNameMax);

            if (roomName != string.Empty)
            {
                GUI.color = Color.white;
                if (GUILayout.Button("Create \"" + roomName + "\""))
                {
                    // Private rooms hold 5 players; Join needs the exact room name.
                    PhotonNetwork.CreateRoom(roomName, new RoomOptions() { maxPlayers = 5 }, TypedLobby.Default);
                }

                if (GUILayout.Button("Join \"" + roomName + "\""))
                {
                    PhotonNetwork.JoinRoom(roomName);
                }
            }
            GUILayout.Space(15f);
            if (GUILayout.Button("Back"))
            {
                menu = 0f;
            }
            
        }

        if (menu == 7)
        {
            // Widgets that exercise the skin; the results of the first three controls are ignored.
            GUILayout.Button("Press me");
            GUILayout.Toggle(true, "On");
            GUILayout.Toggle(false, "Off");
            randomToggle = GUILayout.Toggle(randomToggle, "Toggle me");
            randomSlider = GUILayout.HorizontalSlider(randomSlider, 0, 100);

            if (GUILayout.Button("Back"))
            {
                menu = 0f;
            }
        }

        if (menu == 2.5f)
        {
            GUILayout.Label("You can contact Brightline at this email:\ncontact@brightline.example\n\nPlease send us any questions, suggestions or concerns you have and we will personally reply and assess your situation. Any emails, especially suggestions are more than welcome and you are free to express anything you want about our games, positive or negative. (Just please refrain from pure hate, put some detail into why you are upset about something.)\n\nAlso note that we will never save your email address unless you ask us to and we feel it is necessary. We will also never store any personal information under the same circumstances.");
            GUILayout.Space(15f);

            GUI.color = Color.white;
            if (GUILayout.Button("Back"))
            {
                menu = 2f;
            }
        }
        
        GameManager.EndGUI();
    }

    /// <summary>
    /// Spawns a networked object in front of the camera. Without a finished cooldown or admin
    /// rights it does nothing. Any held item is dropped first, and the new object is grabbed if it
    /// has a UseItem component. The cooldown is restarted even for admins.
    /// </summary>
    void SpawnDebugItem(string name)
    {
        if (spawnTime <= 0 || isAdmin)
        {
            if (GameManager.grabItem != null)
            {
                GameManager.grabItem.GetComponent<UseItem>().Drop();
            }

            // PhotonNetwork.Instantiate loads the name as a Resources path and creates the object
            // for every player in the room, at the camera's position and rotation in group 0.
            UseItem item = PhotonNetwork.Instantiate(name, GameManager.playerCamera.transform.position, GameManager.playerCamera.transform.rotation, 0).GetComponent<UseItem>();
            if (item != null) item.Grab();

            if (resumeOnSpawn)
            {
                menu = 0f;
                Screen.lockCursor = true;
            }

            spawnTime = maxSpawnTime;
        }
    }

    /// <summary>
    /// Picks the message from timeWaiting: up to 7.5 s the plain message, up to 15 s a longer one,
    /// and after that the full text and a Quit button. At 10 s, for example, the second message
    /// shows.
    /// </summary>
    void ShowConnectingGUI()
    {
        if (timeWaiting <= 7.5f)
        {
            GUILayout.Label("Connecting to cloud servers. Please wait.");
        }

        if (timeWaiting > 7.5f && timeWaiting <= 15)
        {
            GUILayout.Label("This is taking longer than usual. Hang on a sec...");
        }

        if (timeWaiting > 15)
        {
            GUILayout.Label("It's been " + Mathf.Floor(timeWaiting) + " seconds, so either your broadband speed is much too slow, or the server was overloaded. Try restarting the game or stopping any downloads you have running. If you have dial-up, sorry, you probably can't play this game.\n\nClick 'Quit' to quit.");
        }

        GUI.color = Color.white;
        if (timeWaiting > 15 && GUILayout.Button("Quit"))
        {
            Application.Quit();
        }
    }

    /// <summary>
    /// Shows the HUD at full alpha and restarts the fade countdown.
    /// </summary>
    private void OnUpdateGUI()
    {
        guiFadeoutTimer = 0f;
        GameManager.guiAlpha = 1f;
    }

    private void OnHourChanged()
    {

    }
    /// <summary>
    /// Photon callback: page 5 makes the next OnGUI pass push timeWaiting past 15 s, so the long
    /// message and Quit appear at once.
    /// </summary>
    void OnDisconnectedFromPhoton()
    {
        menu = 5;
    }

    void OnDrawGizmos()
    {
    }
}
