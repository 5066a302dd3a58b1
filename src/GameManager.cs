/*
 * Holds the local player's game state in static fields that other scripts read and write: money,
 * level, health, settings and the item currently held. Start loads these values from PlayerPrefs.
 * Update runs each frame to drive HUD visibility, the held item, respawning, bleeding, the
 * smoothed money counters and a periodic save, and Save writes position and money back. Joining a
 * Photon room spawns the networked player through SpawnPlayer and shows the HUD, and leaving the
 * room brings the menu back. Static helpers handle money changes with a credit surcharge, a modal
 * error box drawn in OnGUI, purchase buttons, item spawning, throttled logging and one-shot
 * sounds.
 */
using UnityEngine;

public class GameManager : Photon.MonoBehaviour {
	public static GameObject gun;
	public static GameObject playerCamera;
	public static GameObject grabItem;
	public AudioSource earRingObj;
	public static AudioSource earRing;
	public GameObject minimapCamera;
	public GameObject hud;
	public GameObject menuHud;
	public static GameObject gunGoTo;
	public static GameObject itemGoTo;
	public static AudioSource uiSound;
	public static ParticleSystem uiPart;
	public float itemSpeed;
	public static float timePlayed;
	public GameObject playerSpawnPosition;
	public static Vector3 playerSpawnPos;
	public static Vector3 playerDefaultSpawnPos;
	public static Quaternion playerSpawnRot;
	public static GameObject player; //player model
	public static GameObject deadPlayer; //dead player model, actually a rigidbody
	public static int cash;
	public static int bank;
	public static int level;
	public static int xp;

	public static string[] bigGuns = new string[2];

	/// <summary>
	/// Both effects are loaded once, when the class is first initialised, from the Effects folder
	/// under a Resources directory.
	/// </summary>
	public static GameObject waterSplashSmall = (GameObject) Resources.Load("Effects/waterSplashSmall");
	public static GameObject waterSplashLarge = (GameObject) Resources.Load("Effects/waterSplashLarge");

	public static bool isTalkingToNPC = false;

	public static float fov = 80;
	public static float setFov = 80;

	public static int carNum = 0;
	public static int heliNum = 0;

	public static int carLimit = 1;
	public static int heliLimit = 1;

	public static int helicopterControls = 0; //0 = closed, 1 = open, 2 = no bubbleshield

	public static float timePlayedSession = 0;

	public static float waterLevel = -7.5f;

	public static string playerName = string.Empty;
	public static string playerPrefab = "PlayerPrefab";

	public static bool playerBleeding = false;
	/// <summary>
	/// Health lost per second while playerBleeding is set; at 2.5, a full 100 drains in 40 seconds.
	/// </summary>
	public static float bleedRate = 2.5f;

	public static float playerHealth = 100;
	public static float playerMaxHealth = 100;

	/// <summary>
	/// Trails playerHealth for display: each frame it covers a fraction deltaTime *
	/// playerHealthLerpSpeed of the remaining gap.
	/// </summary>
	public static float playerHealthLerp = 100;
	public static float playerHealthLerpSpeed = 6;

	public static bool isDead = false;

	public GameObject playerCamObj;

	/// <summary>
	/// Multiplier applied through Interest to amounts paid on credit.
	/// </summary>
	public static float creditInterest = 1.15f;

	/// <summary>
	/// Holds the last cash change and the seconds since it; Update clears cashMod once cashModTime
	/// reaches cashModTimeMax, so the HUD shows a change for about 5 seconds.
	/// </summary>
	public static int cashMod = 0;
	public static float cashModTime = 0;
	public static float cashModTimeMax = 5;

	/// <summary>
	/// Displayed cash value that eases toward cash in Update; the bank fields below work the same
	/// way.
	/// </summary>
	public static double cashLerp = 0;
	public static double cashLerpSpeed = 0.1f;

	public static int bankMod = 0;
	public static float bankModTime = 0;
	public static float bankModTimeMax = 5;

	public static double bankLerp = 0;
	public static double bankLerpSpeed = 0.1f;

	public static int globalIncome = 0;

	public static bool uiError = false;
	public static string uiErrorString = "null";
	public static string uiErrorButton = "OK";

	/// <summary>
	/// Every PurchaseButton shares this flag, so opening the payment choice on one shows it on all
	/// of them until a payment button is clicked.
	/// </summary>
	public static bool purchasing = false;
	public static bool debug = false;

	public static bool enableGui = true;

	public static float guiAlpha = 1;

	private void Start() {
		// Copies inspector references into statics so static methods and other scripts can reach
		// them.
		earRing = earRingObj;

		EventManager.OnHourChanged += OnHourChanged;

		uiSound = GameObject.Find("UiSound").GetComponent<AudioSource>();
		uiPart = GameObject.Find("NewMissionPart").GetComponent<ParticleSystem>();
		uiPart.Stop();

		bigGuns[0] = "AR15(Clone)";
		bigGuns[1] = "Shotgun(Clone)";

		gunGoTo = GameObject.Find("GunGoTo");
		itemGoTo = GameObject.Find("ItemGoTo");

		playerDefaultSpawnPos = playerSpawnPosition.transform.position;
		// With no saved name, a random one from Player1 to Player99998 is used, because
		// Random.Range with ints excludes the upper bound; Start does not store that name.
		playerName = PlayerPrefs.GetString("playerName", "Player" + Random.Range(1, 99999));

		//sens
		MenuScript.mouseAccl = PlayerPrefs.GetFloat("mouseAccl", 1);
		MenuScript.aimAccl = PlayerPrefs.GetFloat("aimAccl", 0.5f);

		//fov
		fov = PlayerPrefs.GetFloat("fov", 80);
		setFov = fov;

		playerCamera = playerCamObj;

		//Time played
		timePlayed = PlayerPrefs.GetFloat("timePlayed");

		//Spawn position
		playerSpawnPos = new Vector3(PlayerPrefs.GetFloat("playerSpawnPosX", playerDefaultSpawnPos.x),
							         PlayerPrefs.GetFloat("playerSpawnPosY", playerDefaultSpawnPos.y),
							         PlayerPrefs.GetFloat("playerSpawnPosZ", playerDefaultSpawnPos.z));

		//Cash and Credits
		cash = int.Parse(PlayerPrefs.GetString("cash", "0"));
		// Money is kept in PlayerPrefs as strings and parsed back, matching Save; a new profile
		// starts with 0 cash and 10000 in the bank.
		bank = int.Parse(PlayerPrefs.GetString("bank", "10000"));

		//Level and XP
		level = PlayerPrefs.GetInt("level", 0);
		xp = PlayerPrefs.GetInt("xp", 0);
	}

	private void OnJoinedRoom() {
		// Does nothing unless Photon reports a current room.
		if (PhotonNetwork.room == null) return;
		PhotonNetwork.playerName = playerName;
		minimapCamera.SetActive(true);
		hud.SetActive(true);
		menuHud.SetActive(false);
		Screen.lockCursor = true;
		// Spawns at the saved position, not the default one.
		SpawnPlayer(false);
		//vehicle limits
		carNum = 0;
		// Vehicle counts start again at zero for each room.
		heliNum = 0;
	}
	
	private void OnLeftRoom() {
		minimapCamera.SetActive(false);
		hud.SetActive(false);
		menuHud.SetActive(true);
	}



	/// <summary>
	/// Restores full health and replaces any previous player and dead body with a fresh networked
	/// player prefab. With resetPos false the position comes from the saved PlayerPrefs values,
	/// falling back to the default spawn point; with true the default spawn point is used. The new
	/// instance gets its IsMe component enabled, the camera follows it and the black screen is
	/// cleared.
	/// </summary>
	public static void SpawnPlayer(bool resetPos) {
		playerHealth = 100;
		if (!resetPos) playerSpawnPos = new Vector3(PlayerPrefs.GetFloat("playerSpawnPosX", playerDefaultSpawnPos.x),
		                                     PlayerPrefs.GetFloat("playerSpawnPosY", playerDefaultSpawnPos.y),
		                                     PlayerPrefs.GetFloat("playerSpawnPosZ", playerDefaultSpawnPos.z));
		else
			playerSpawnPos = playerDefaultSpawnPos;
		
		Debug.Log("Setting camera parent to null");
		// The camera is detached before the old objects are destroyed; in Unity, destroying an
		// object also destroys its children, so a camera still parented to either one would be
		// destroyed with it.
		CameraScript.SetCameraParent(null);
		PhotonNetwork.Destroy(deadPlayer);
		PhotonNetwork.Destroy(player);
		player = PhotonNetwork.Instantiate(playerPrefab, playerSpawnPos, playerSpawnRot, 0);
		player.GetComponent<IsMe>().enabled = true;
		isDead = false;
		Debug.Log("Setting camera to follow player");
		CameraScript.SetCameraFollowObj(player);
		BlackScreen.blackScreenA = 0;
	}

	private void Update() {
		//hide ui
		if (Input.GetKeyDown(KeyCode.F5)) {
			enableGui = !enableGui;
			UpdateUi();
		}
		// Hides the HUD and minimap camera when the GUI is switched off with F5 or whenever the
		// menu HUD is active; the next check shows them again when the GUI is on and the menu is
		// closed.
		if (((enableGui == false) && hud.GetActive() && !menuHud.GetActive()) || (menuHud.GetActive())) {
			hud.SetActive(false);
			minimapCamera.SetActive(false);
		}
		if (enableGui && !menuHud.GetActive()) {
			hud.SetActive(true);
			minimapCamera.SetActive(true);
		}

		//toggle stats
		if (Input.GetButtonDown("Debug")) {
			// The debug toggle works only with the matching debug password, or at any time inside
			// the editor.
			if ((MenuScript.debugPassword == MenuScript.debugPasswordCorrect) || (Application.isEditor)) {
				GameManager.debug = !GameManager.debug;
			}
		}
		
		// The held item is kept kinematic with zero velocity so physics does not move it, then
		// eased each frame toward gunGoTo's position and rotation at itemSpeed.
		if (grabItem != null) {
			if (grabItem.rigidbody) {
				if (!grabItem.rigidbody.isKinematic) {
					grabItem.rigidbody.velocity = Vector3.zero; //make sure it doesnt fucken fly away
				}
			}
			grabItem.transform.position = Vector3.Lerp(grabItem.transform.position, gunGoTo.transform.position, Time.deltaTime * itemSpeed);
			grabItem.transform.rotation = Quaternion.Lerp(grabItem.transform.rotation, gunGoTo.transform.rotation, Time.deltaTime * itemSpeed);
			if (grabItem.rigidbody.isKinematic == false) {
				grabItem.rigidbody.isKinematic = true;
			}
			// Fire, reload and drop input reaches the item only while the cursor is locked, so
			// clicks in an open menu are ignored; Fire1 events call the UseItem methods by name
			// through Invoke.
			if (Input.GetButton("Fire1") && Screen.lockCursor) {
				grabItem.GetComponent<UseItem>().Invoke("Fire1", 0);
			}
			if (Input.GetButtonDown("Fire1") && Screen.lockCursor) {
				grabItem.GetComponent<UseItem>().Invoke("Fire1Down", 0);
			}
			if (Input.GetButtonUp("Fire1") && Screen.lockCursor) {
				grabItem.GetComponent<UseItem>().Invoke("Fire1Up", 0);
			}
			if (Input.GetButtonDown("Reload") && Screen.lockCursor) {
				grabItem.GetComponent<UseItem>().Reload();
			}
			if (Input.GetButtonDown("Drop") && Screen.lockCursor) {
				grabItem.GetComponent<UseItem>().Drop();
			}

		}
		if (Input.GetButtonDown("Pause")) {
			Screen.lockCursor = false;
			MenuScript.menu = 0;
		}
		timePlayed += Time.deltaTime;
		timePlayedSession += Time.deltaTime;

		// Autosaves position and money on every 120th rendered frame while a player exists, so the
		// interval depends on frame rate: 2 seconds at 60 fps.
		if ((player != null) && Every(120)) {
			Save(false);
		}

		UI_MenuStats.SetHUD(playerName, bankLerp.ToString("n0"), cashLerp.ToString("n0"),
		                    level, xp,
		                    timePlayed);
		playerCamera.GetComponent<Camera>().fieldOfView = fov;

		if (player != null) {
			// HUD health comes from the player's PlayerCreated component, clamped to 0–100; with
			// no player the HUD shows 0.
			UI_PlayerHUD.SetHUD(playerName, Mathf.Clamp(player.GetComponent<PlayerCreated>().health, 0, 100),
			                    bankLerp.ToString("n0"), bankMod, cashLerp.ToString("n0"), cashMod,
			                    level, xp,
			                    timePlayed);
		} else {
			UI_PlayerHUD.SetHUD(playerName, 0, bankLerp.ToString("n0"), bankMod, cashLerp.ToString("n0"), cashMod,
			                    level, xp,
			                    timePlayed);
		}

		// While dead, Jump respawns the player at the default spawn point rather than the saved
		// one.
		if ((isDead) && Input.GetButtonDown("Jump")) {
			SpawnPlayer(true);
			isDead = false;
		}

		if (playerBleeding) {
			playerHealth -= Time.deltaTime * bleedRate;
		}
		// Health is capped at playerMaxHealth but has no lower bound here.
		if (playerHealth > playerMaxHealth) {
			playerHealth = playerMaxHealth;
		}
		playerHealthLerp = Mathf.Lerp(playerHealthLerp, playerHealth, Time.deltaTime * playerHealthLerpSpeed);

		//Cash swirling
		double diff = (cash - cashLerp) * cashLerpSpeed;
		cashLerp += diff;
		// AddCash resets cashModTime, so a new change stays on the HUD for another cashModTimeMax
		// seconds.
		if (cashModTime < cashModTimeMax) {
			cashModTime += Time.deltaTime;
		} else {
			cashMod = 0;
		}
		//Credits swirling
		diff = (bank - bankLerp) * bankLerpSpeed;
		bankLerp += diff;
		if (bankModTime < bankModTimeMax) {
			bankModTime += Time.deltaTime;
		} else {
			bankMod = 0;
		}
	}

	//GUI
	void OnGUI() {
		//if bullshit happens
		if (uiError == true) {
			// While an error is pending, draws a centred box with the message and one button;
			// clicking the button clears uiError, so the box is gone on the next GUI pass.
			OverrideGUI();
			StartGUI();
				GUILayout.Label(uiErrorString);
				GUILayout.Space(15);
				if (GUILayout.Button(uiErrorButton)) {
					uiError = false;
				}
			EndGUI();
		}
	}

	/// <summary>
	/// Only one message is stored; calling again before the box is dismissed replaces the first
	/// message.
	/// </summary>
	public static void MakeErrorBox(string label, string button) {
		uiErrorString = label;
		uiErrorButton = button;
		uiError = true;
	}
	public static void MakeErrorBoxMoney() {
		MakeErrorBox("You don't have enough money to purchase this.", "OK");
	}
	/// <summary>
	/// Two-step purchase control, called from OnGUI. Clicking text sets purchasing, and later
	/// passes show Pocket and Credit buttons in its place. Pocket applies price to cash as given
	/// and Credit applies it to the bank with the interest surcharge, so a deduction needs a
	/// negative price; the labels show absolute values. Returns true only on the pass where a
	/// payment succeeds, and shows the not-enough-money box when a payment fails.
	/// </summary>
	public static bool PurchaseButton(string text, int price) {
		GUI.color = Color.green;
		if (purchasing == true) {
			GUILayout.BeginHorizontal();
			if (GUILayout.Button("Pocket ($" + Mathf.Abs(price) + ")")) {
				purchasing = false;
				if (AddCash(price)) {
					return true;
				} else {
					MakeErrorBoxMoney();
				}
			}
			// For example, price -10 is labelled Credit ($11), because floor(11.5) is 11, while
			// AddBank charges Interest(-10) = floor(-11.5) = -12.
			if (GUILayout.Button("Credit ($" + Interest(Mathf.Abs(price)) + ")")) {
				purchasing = false;
				if (AddBank(price, true)) {
					return true;
				} else {
					MakeErrorBoxMoney();
				}
			}
			GUILayout.EndHorizontal();
		} else {
			if (GUILayout.Button(text)) {
				purchasing = true;
			}
		}
		GUI.color = Color.white;
		return false;
	}

	public static void ResetStats() {
		PlayerPrefs.SetFloat("timePlayed", 0);
		timePlayed = 0;
	}

	/// <summary>
	/// Splits seconds into hours, minutes and seconds and pads minutes and seconds to two digits:
	/// 3725 gives 1:02:05. Hours are not padded.
	/// </summary>
	public static string GetTimeString(float time) {
		string s = Mathf.Floor(time - Mathf.Floor(time / 60) * 60).ToString();
		string m = Mathf.Floor((time / 60) - Mathf.Floor((time / 60)/60) * 60).ToString();
		string h = Mathf.Floor((time / 60) / 60).ToString();
		if (s.Length == 1) s = s.Insert(0, "0");
		if (m.Length == 1) m = m.Insert(0, "0");
		return h + ":" + m + ":" + s;
	}

	public static string LargeNumber(int f) {
		return f.ToString("n0");
	}

	public static bool AddCash(int amount) {
		// Rejects a zero change and any change that would leave cash negative, without touching
		// any state; with 50 cash, -80 returns false. On success the change is recorded in cashMod
		// for the HUD.
		if (amount == 0) return false;
		if (cash + amount < 0) return false;
		cash += amount;
		cashMod = amount;
		cashModTime = 0;
		if (cash < 0) cash = 0;
		return true;
	}
	public static bool AddCash(float amount) {
		// Fractions are floored, so -2.5 becomes -3.
		return AddCash(Mathf.FloorToInt(amount));
	}
	public static bool AddBank(int amount, bool credit) {
		// With credit, the amount is first scaled by creditInterest and floored, so a deposit of
		// 10 becomes 11 and a charge of -10 becomes -12.
		if (credit) {
			amount = Interest(amount);
		}
		if (amount == 0) return false;
		if (bank + amount < 0) return false;
		bank += amount;
		bankMod = amount;
		bankModTime = 0;
		if (bank < 0) bank = 0;
		return true;
	}
	public static bool AddBank(float amount, bool credit) {
		return AddBank(Mathf.FloorToInt(amount), credit);
	}

	public static int Interest(int amount) {
		// Floors after multiplying, which rounds negative results away from zero.
		return Mathf.FloorToInt(amount * creditInterest);
	}
	public static int Interest(float amount) {
		return Interest(Mathf.FloorToInt(amount));
	}


	public void OnHourChanged() {

	}

	public static float savePosTime = 0;
	public static float savePosInt = 5f;

	public static AnimationCurve cBobble;
	public AnimationCurve acBobble;



	/// <summary>
	/// Restores full GUI opacity and restarts MenuScript's fade-out timer.
	/// </summary>
	public static void UpdateUi() {
		guiAlpha = 1;
		MenuScript.guiFadeoutTimer = 0;
	}

	public static void LockCursor() {
		Screen.lockCursor = true;
	}
	public static void UnlockCursor() {
		Screen.lockCursor = false;
	}
	public static bool CursorLocked() {
		return Screen.lockCursor;
	}

	public static string CreateID() {
		// Joins four random numbers from 0 to 99999998 with dashes.
		return Random.Range(0, 99999999) + "-" + Random.Range(0, 99999999) + "-" + Random.Range(0, 99999999) + "-" + Random.Range(0, 99999999);
	}
	/// <summary>
	/// Drops any held item, then spawns the named Resources prefab over the network at the camera's
	/// position and rotation and grabs it.
	/// </summary>
	public static GameObject SpawnItem(string dir) {
		if (grabItem != null) grabItem.GetComponent<UseItem>().Drop();
		GameObject o = PhotonNetwork.Instantiate(dir, GameManager.playerCamera.transform.position, GameManager.playerCamera.transform.rotation, 0);
		o.GetComponent<UseItem>().Grab();
		return o;
	}
	public static GameObject SpawnItem(string dir, string id) {
		if (grabItem != null) grabItem.GetComponent<UseItem>().Drop();
		GameObject o = PhotonNetwork.Instantiate(dir, GameManager.playerCamera.transform.position, GameManager.playerCamera.transform.rotation, 0);
		o.GetComponent<UseItem>().Grab();
		// Only items that have a KeyScript take the given id.
		if (o.GetComponent<KeyScript>() != null) {
			o.GetComponent<KeyScript>().id = id;
		}
		return o;
	}
	
	/// <summary>
	/// Sets MenuScript.menu to -1 and reports whether an error box is pending.
	/// </summary>
	public static bool OverrideGUI() {
		MenuScript.menu = -1;
		return uiError;
	}
	public static void StartGUI() {
		// Centres a 400x600 area horizontally; the vertical offset uses 500, so on 1920x1080 the
		// area starts at (760, 290). Must be closed with EndGUI in the same GUI pass.
		GUILayout.BeginArea(new Rect((Screen.width - 400) / 2,
		                             (Screen.height - 500) / 2,
		                             400, 600));
		GUILayout.BeginVertical(MenuScript.guiSkin.box, GUILayout.ExpandHeight(false));
		// MenuScript.guiSkin stays in effect for everything drawn afterwards until the skin is
		// changed again.
		GUI.skin = MenuScript.guiSkin;
	}

	public static void EndGUI() {
		GUILayout.EndVertical();
		GUILayout.EndArea();
	}

	/// <summary>
	/// Same layout as StartGUI, but uses the default box style and leaves the skin alone; pair it
	/// with EndDebugGUI.
	/// </summary>
	public static void StartDebugGUI() {
		GUILayout.BeginArea(new Rect((Screen.width - 400) / 2,
		                             (Screen.height - 500) / 2,
		                             400, 600));
		GUILayout.BeginVertical("box", GUILayout.ExpandHeight(false));
	}

	public static void EndDebugGUI() {
		GUILayout.EndVertical();
		GUILayout.EndArea();
	}


	public static void Log() {
		Debug.Log("Log ran successfully!");
	}
	public static void ULog() {
		// Logs only on every 30th frame so calls made every frame do not flood the console.
		if (Time.frameCount % 30 == 0) {
			Debug.Log("GameManager.ULog() ran!");
		}
	}
	public static void ULog(int mod) {
		// mod must not be zero, because an integer remainder by zero throws.
		if (Time.frameCount % mod == 0) {
			Debug.Log("GameManager.ULog(" + mod + ") ran!");
		}
	}
	public static void ULog(object message) {
		// Logs the message on every 60th frame.
		if (Time.frameCount % 60 == 0) {
			Debug.Log(message.ToString());
		}
	}
	public static void ULog(object message, int mod) {
		if (Time.frameCount % mod == 0) {
			Debug.Log(message.ToString());
		}
	}

	public static void AddLocalChatMessage(string m) {
		ChatScript.AddMessage(m);
	}
	public static void SendGlobalChatMessage(string m) {
		ChatScript.SendChatRPC(PhotonTargets.All, m);
	}

	public static bool Every(int n) {
		// True on frames whose count is a multiple of n; n must be nonzero.
		return Mathf.Floor(Time.frameCount % n) == 0;
	}
	public static Color MakeColor(Vector3 v) {
		// The three-argument Color constructor sets alpha to 1.
		return new Color(v.x, v.y, v.z);
	}

	/// <summary>
	/// With true, stores only timePlayed. Otherwise it stores the player's current position as the
	/// next spawn point, plus cash and bank as strings, which requires player to be set.
	/// </summary>
	public static void Save(bool onlySaveTimePlayed) {
		if (onlySaveTimePlayed) {
			PlayerPrefs.SetFloat("timePlayed", timePlayed);
		} else {
			PlayerPrefs.SetFloat("playerSpawnPosX", player.transform.position.x);
			PlayerPrefs.SetFloat("playerSpawnPosY", player.transform.position.y);
			PlayerPrefs.SetFloat("playerSpawnPosZ", player.transform.position.z);
			
			PlayerPrefs.SetString("cash", cash.ToString());
			PlayerPrefs.SetString("bank", bank.ToString());
		}
	}

	public static void MakeSound(AudioClip clip, Vector3 pos) {
		// Spawns a local, non-networked copy of the SoundEffect prefab at pos and plays clip on
		// it.
		GameObject soundObject = (GameObject) Instantiate(Resources.Load("Effects/SoundEffect"));
		soundObject.transform.position = pos;
		soundObject.GetComponent<AudioSource>().clip = clip;
		soundObject.GetComponent<AudioSource>().Play();
	}
	public static void MakeSound(AudioClip clip, Vector3 pos, Transform parent, float pitchMin, float pitchMax) {
		GameObject soundObject = (GameObject) Instantiate(Resources.Load("Effects/SoundEffect"));
		soundObject.transform.position = pos;
		soundObject.GetComponent<AudioSource>().clip = clip;
		// Pitch bounds are given in hundredths: 90 and 110 give a pitch between 0.9 and 1.1.
		soundObject.GetComponent<AudioSource>().pitch = Random.Range(pitchMin, pitchMax) * (0.01f);
		// Parenting makes the sound follow the given transform.
		soundObject.transform.parent = parent;
		soundObject.GetComponent<AudioSource>().Play();
	}
}
