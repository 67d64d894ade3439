/*
 * Runs the main menu. It switches between the main buttons, game creation, join search, inventory
 * and exit panels, and writes the chosen map, mode, difficulty, solo and network settings into
 * DataBase.dataBaseScript. Hosting shows the loading panel, then 0.1 s later sets isServer and
 * loads the scene named by networkInfo.onlineScene. Joining starts NetDiscovery as a client and
 * schedules SearchFailed for 15 s later unless StopSearching cancels it. The Loading* methods keep
 * the loading panel's sprite, title and description in step with the selections, using localized
 * strings from Languages.singleton.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class StartMenu : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so it points to the most recently awoken instance.
	/// </summary>
	public static StartMenu startMenuScript;
	/// <summary>
	/// Cached halves of the loading description. Start overwrites both with localized text for
	/// index 0.
	/// </summary>
	string modeText = "Checkpoint";	
	string difficultyText = "Easy";	

	public GameObject startMenu1;
	public GameObject startMenu2;
	public GameObject inventoryMenu;
	public GameObject regionMenu;
	public GameObject loading;
	public GameObject sureWin;
	public GameObject joinWin;
	public GameObject joinWinV;
	public GameObject startFailed;
	public MainMenu mainMenu;
	public GameObject mainButton;
	public GameObject startGameButton;
	public GameObject gameList;
	public GameObject searching;
	public GameObject exitUI;
	public GameObject onlineLoading;

	public GameObject[] player;
	public GameObject[] mapImages;
	public GameObject[] objectives;

	Text loadingTitle;
	Text loadingDes;
	Sprite loadingSprite;

	void Awake()
	{
		startMenuScript = this;
	}

	/// <summary>
	/// The children named "Title" and "Des" must exist, and they must be found before the Loading*
	/// calls, which write into them. soloMode is reset to false every time this menu starts.
	/// </summary>
	void Start()
	{
		DataBase.dataBaseScript.Inital();
		DataBase.dataBaseScript.soloMode = false;

		loadingTitle = loading.transform.Find("Title").GetComponent<Text>();
		loadingDes = loading.transform.Find("Des").GetComponent<Text>();

		LoadingChangeMap(0);
		LoadingChangeMode(0);
		LoadingChangeDifficulty(0);
		LoadingApplyModeAndDifficulty();
	}

	void Update()
	{
		// Escape only opens the exit panel; ExitBack closes it and Exit quits.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			exitUI.SetActive(true);
		}
	}

	public void StartGameButton()
	{
		mainButton.SetActive(false);
		startGameButton.SetActive(true);
		DataBase.dataBaseScript.networkInfo.networkType = 0;
	}

	public void MultiplayerButton()
	{
		DataBase.dataBaseScript.networkInfo.networkType = 1;
	}

	public void CreatGame()
	{
		mainButton.SetActive(false);
		startGameButton.SetActive(false);
		startMenu1.SetActive(true);
	}

	/// <summary>
	/// Called through Invoke from StartGame, 0.1 s after the loading panel is activated.
	/// </summary>
	void StartHostDelay()
	{
		DataBase.dataBaseScript.networkInfo.isServer = true;
		SceneManager.LoadScene(DataBase.dataBaseScript.networkInfo.onlineScene);
	}

	/// <summary>
	/// The 15 s SearchFailed timer is scheduled even when no NetDiscovery singleton exists, so the
	/// failure panel still appears.
	/// </summary>
	public void JoinGame()
	{
		mainButton.SetActive(false);
		startGameButton.SetActive(false);
		searching.SetActive(true);

		if(NetDiscovery.singleton)
		{
			StartCoroutine(StartAsClientDelay());
		}

		Invoke("SearchFailed", 15f);
	}

	/// <summary>
	/// Initialize runs first, and StartAsClient follows 0.1 s later.
	/// </summary>
	IEnumerator StartAsClientDelay()
	{
		NetDiscovery.singleton.Initialize();
		yield return new WaitForSeconds(0.1f);
		NetDiscovery.singleton.StartAsClient();
	}

	public void GameBack()
	{
		mainButton.SetActive(true);
		startGameButton.SetActive(false);
		startMenu1.SetActive(false);
	}

	public void StartGame()
	{
		loading.SetActive(true);
		Invoke("StartHostDelay", 0.1f);
	}

	public void JoinFailed()
	{
		sureWin.SetActive(false);
		joinWin.SetActive(false);
	}

	public void JoinFailedV()
	{
		sureWin.SetActive(false);
		joinWinV.SetActive(false);
	}

	public void ShowLoadingUI()
	{
		loading.SetActive(true);
	}

	public void StartFailed()
	{
		sureWin.SetActive(false);
		startFailed.SetActive(false);
	}

	/// <summary>
	/// IsInvoking is true only while the 15 s search is still pending, so discovery is stopped and
	/// the timer cancelled only then. The panels are reset in every case.
	/// </summary>
	public void StopSearching()
	{
		if(IsInvoking("SearchFailed"))
		{
			if(NetDiscovery.singleton)
			{
				NetDiscovery.singleton.StopBroadcast();
			}

			CancelInvoke("SearchFailed");
		}

		searching.SetActive(false);
		sureWin.SetActive(false);
		joinWin.SetActive(false);
		startGameButton.SetActive(false);
		mainButton.SetActive(true);
	}

	/// <summary>
	/// Runs when the search times out. It stops discovery and shows joinWin over sureWin;
	/// JoinFailed closes them.
	/// </summary>
	void SearchFailed()
	{
		if(NetDiscovery.singleton)
		{
			NetDiscovery.singleton.StopBroadcast();
		}

		searching.SetActive(false);
		sureWin.SetActive(true);
		joinWin.SetActive(true);
	}

	public void DisableMainButton()
	{
		mainButton.SetActive(false);
	}

	public void ShowMainButton()
	{
		// Main buttons come back only when the game list is not active in the hierarchy.
		if(!gameList.activeInHierarchy)
		{
			mainButton.SetActive(true);
		}
	}

	/// <summary>
	/// The dropdown index picks both the scene and the preview image. Example: value 2 sets
	/// onlineScene to "SandStorm" and gameMap to 2, and leaves only mapImages[2] active.
	/// </summary>
	public void ChangeMap(Dropdown dropDown)
	{
		string newMap = GetMapName(dropDown.value);

		DataBase.dataBaseScript.networkInfo.onlineScene = newMap;
		DataBase.dataBaseScript.gameMap = dropDown.value;

		for(int i = 0; i < mapImages.Length; i++)
		{
			if(dropDown.value == i)
			{
				mapImages[i].SetActive(true);
			}
			else
			{
				mapImages[i].SetActive(false);
			}
		}

		LoadingChangeMap(dropDown.value);
	}

	/// <summary>
	/// Indices 0 to 10 map to scene names; any other index falls back to the index 0 scene.
	/// </summary>
	public string GetMapName(int index)
	{
		switch(index)
		{
			case 0:
				return "Isolated";
			case 1:
				return "Cache";
			case 2:
				return "SandStorm";
			case 3:
				return "Village";
			case 4:
				return "DeadBlock";
			case 5:
				return "Bunker";
			case 6:
				return "Peak";
			case 7:
				return "Metro";
			case 8:
				return "Parking";
			case 9:
				return "Forest";
			case 10:
				return "Office";
			default:
				return "Isolated";
		}
	}

	public void ChangeMode(Dropdown dropDown)
	{
		DataBase.dataBaseScript.gameMode = dropDown.value;

		for(int i = 0; i < objectives.Length; i++)
		{
			if(dropDown.value == i)
			{
				objectives[i].SetActive(true);
			}
			else
			{
				objectives[i].SetActive(false);
			}
		}

		// Mode index 4 is the only one that allows rule changes.
		if(dropDown.value == 4)
		{
			DataBase.dataBaseScript.allowChangeRules = true;
		}
		else
		{
			DataBase.dataBaseScript.allowChangeRules = false;
		}

		LoadingChangeMode(dropDown.value);
		LoadingApplyModeAndDifficulty();
	}

	public void ChangeDifficulty(Dropdown dropDown)
	{
		DataBase.dataBaseScript.gameDifficulty = dropDown.value;
		LoadingChangeDifficulty(dropDown.value);
		LoadingApplyModeAndDifficulty();
	}

	public void InventoryMenu(bool isEnable)
	{
		if(isEnable)
		{
			mainButton.SetActive(false);
			inventoryMenu.SetActive(true);
		}
		else
		{
			mainButton.SetActive(true);
			inventoryMenu.SetActive(false);			
		}
	}

	/// <summary>
	/// Values outside 0 to 10 leave the sprite and title unchanged. The text indices into
	/// currentText are not consecutive, so each case names its own.
	/// </summary>
	public void LoadingChangeMap(int _value)
	{
		switch(_value)
		{
			case 0:
				loadingSprite = Resources.Load ("UI/Loading/IsolationLoading", typeof(Sprite)) as Sprite;		
				loading.GetComponent<Image>().sprite = loadingSprite;
				loadingTitle.text = Languages.singleton.currentText[118];
				break;
			case 1:
				loadingSprite = Resources.Load ("UI/Loading/CacheLoading", typeof(Sprite)) as Sprite;		
				loading.GetComponent<Image>().sprite = loadingSprite;
				loadingTitle.text = Languages.singleton.currentText[119];
				break;
			case 2:
				loadingSprite = Resources.Load ("UI/Loading/SandstormLoading", typeof(Sprite)) as Sprite;		
				loading.GetComponent<Image>().sprite = loadingSprite;
				loadingTitle.text = Languages.singleton.currentText[120];
				break;
			case 3:
				loadingSprite = Resources.Load ("UI/Loading/VillageLoading", typeof(Sprite)) as Sprite;		
				loading.GetComponent<Image>().sprite = loadingSprite;
				loadingTitle.text = Languages.singleton.currentText[121];
				break;
			case 4:
				loadingSprite = Resources.Load ("UI/Loading/DeadBlockLoading", typeof(Sprite)) as Sprite;		
				loading.GetComponent<Image>().sprite = loadingSprite;
				loadingTitle.text = Languages.singleton.currentText[196];
				break;
			case 5:
				loadingSprite = Resources.Load ("UI/Loading/BunkerLoading", typeof(Sprite)) as Sprite;		
				loading.GetComponent<Image>().sprite = loadingSprite;
				loadingTitle.text = Languages.singleton.currentText[197];
				break;
			case 6:
				loadingSprite = Resources.Load ("UI/Loading/PeakLoading", typeof(Sprite)) as Sprite;		
				loading.GetComponent<Image>().sprite = loadingSprite;
				loadingTitle.text = Languages.singleton.currentText[211];
				break;
			case 7:
				loadingSprite = Resources.Load ("UI/Loading/MetroLoading", typeof(Sprite)) as Sprite;		
				loading.GetComponent<Image>().sprite = loadingSprite;
				loadingTitle.text = Languages.singleton.currentText[217];
				break;
			case 8:
				loadingSprite = Resources.Load ("UI/Loading/ParkingLoading", typeof(Sprite)) as Sprite;		
				loading.GetComponent<Image>().sprite = loadingSprite;
				loadingTitle.text = Languages.singleton.currentText[221];
				break;
			case 9:
				loadingSprite = Resources.Load ("UI/Loading/ForestLoading", typeof(Sprite)) as Sprite;		
				loading.GetComponent<Image>().sprite = loadingSprite;
				loadingTitle.text = Languages.singleton.currentText[223];
				break;
			case 10:
				loadingSprite = Resources.Load ("UI/Loading/OfficeLoading", typeof(Sprite)) as Sprite;		
				loading.GetComponent<Image>().sprite = loadingSprite;
				loadingTitle.text = Languages.singleton.currentText[240];
				break;
		}
		// Frees assets that are no longer referenced, such as a loading sprite that has just been
		// replaced.
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// This only updates the cached string; LoadingApplyModeAndDifficulty must run afterwards to
	/// show it. Unmatched values keep the previous text.
	/// </summary>
	public void LoadingChangeMode(int _value)
	{
		switch(_value)
		{
			case 0:
				modeText = Languages.singleton.currentText[96];
				break;
			case 1:
				modeText = Languages.singleton.currentText[94];
				break;
			case 2:
				modeText = Languages.singleton.currentText[219];
				break;
			case 3:
				modeText = Languages.singleton.currentText[239];
				break;
			case 4:
				modeText = Languages.singleton.currentText[93];
				break;
		}
	}

	public void LoadingChangeDifficulty(int _value)
	{
		switch(_value)
		{
			case 0:
				difficultyText = Languages.singleton.currentText[116];		
				break;
			case 1:
				difficultyText = Languages.singleton.currentText[117];	
				break;
			case 2:
				difficultyText = Languages.singleton.currentText[107];
				break;
		}
	}

	public void LoadingApplyModeAndDifficulty()
	{
		// Example: mode text "A" and difficulty text "B" give "A - B".
		loadingDes.text = modeText + " - " + difficultyText;
	}

	public void RateGame()
	{
		Application.OpenURL("market://details?id=com.example.game");
	}

	public void OpenPrivacyPolicy()
	{
		Application.OpenURL("http://www.studio.example/privacy");
	}

	/// <summary>
	/// The first time this runs with isBackToMainmenu false, it only sets that flag. On later runs
	/// it opens the inventory when the player is below level 5 and has bought nothing.
	/// </summary>
	void InterestInventory()
	{
		if(DataBase.dataBaseScript)
		{
			if(DataBase.dataBaseScript.isBackToMainmenu)
			{
				if(DataBase.dataBaseScript.GetPlayerLevel < 5 && !DataBase.dataBaseScript.HaveBoughtAnyItems)
				{
					InventoryMenu(true);
				}
			}
			else
			{
				DataBase.dataBaseScript.isBackToMainmenu = true;
			}
		}
	}

	public void SoloMode(Dropdown dropDown)
	{
		// Index 0 turns solo mode off; any other index turns it on.
		if(dropDown.value == 0)
		{
			DataBase.dataBaseScript.soloMode = false;
		}
		else
		{
			DataBase.dataBaseScript.soloMode = true;
		}
	}

	public void ExitBack()
	{
		exitUI.SetActive(false);
	}

	public void Exit()
	{
		Application.Quit();
	}
}
