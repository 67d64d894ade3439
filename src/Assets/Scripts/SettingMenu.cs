/*
 * Drives the settings and about screens. Four pairs of toggles act as on/off radio pairs for auto
 * fire, sound, FPS display and blood, a dropdown picks the graphics level, and a slider sets
 * sensitivity. Each change is written to DataBase.dataBaseScript and saved. Start fills the
 * controls from saved values after a short delay; the isEnabled and dropDownInitialized flags stop
 * that loading from being treated as user changes. Graphics changes also notify listeners through
 * the static materialEvent.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class SettingMenu : MonoBehaviour
{
	public GameObject mainButton;
	public GameObject settingMenu;
	public GameObject aboutMenu;
	public Dropdown dropDownButton;
	public GameObject sureWin;
	public GameObject graphicsChangeUI;
	public GameObject fpsUI;
	public Slider sensitivityUI;

	/// <summary>
	/// Each array is a pair: index 0 is the "on" toggle and index 1 the "off" toggle for that
	/// setting.
	/// </summary>
	public Toggle[] autoFire;
	public Toggle[] sound;
	public Toggle[] showFps;
	public Toggle[] bloody;

	/// <summary>
	/// While false, the toggle handlers return at once. It stays false until loading finishes, and
	/// it is cleared during each handler, because setting isOn from code fires the toggle callbacks
	/// again.
	/// </summary>
	bool isEnabled;
	/// <summary>
	/// ChangeGraphics does nothing until this is true, so the dropdown callback fired by loading
	/// the saved level is not saved or applied.
	/// </summary>
	bool dropDownInitialized;

	void Start()
	{
		StartCoroutine(Inital());
	}

	IEnumerator Inital()
	{
		yield return new WaitForSeconds(0.1f);

		// isEnabled is still false here, so the handlers fired by these isOn assignments return
		// without saving.
		if(DataBase.dataBaseScript.autoFire)
		{
			autoFire[0].isOn = true;
		}
		else
		{
			autoFire[1].isOn = true;
		}

		if(DataBase.dataBaseScript.sound)
		{
			sound[0].isOn = true;
		}
		else
		{
			sound[1].isOn = true;
		}

		if(DataBase.dataBaseScript.showFps)
		{
			showFps[0].isOn = true;
		}
		else
		{
			showFps[1].isOn = true;
		}

		if(DataBase.dataBaseScript.bloody)
		{
			bloody[0].isOn = true;
		}
		else
		{
			bloody[1].isOn = true;
		}

		isEnabled = true;

		StartCoroutine(GraphicsInitial());

		LoadSensitivity();
	}

	/// <summary>
	/// The dropdown is assigned while settingMenu is briefly active but invisible (alpha 0). The
	/// menu is then hidden again and its alpha is restored.
	/// </summary>
	IEnumerator GraphicsInitial()
	{
		settingMenu.SetActive(true);
		settingMenu.GetComponent<CanvasGroup>().alpha = 0f;

		yield return new WaitForSeconds(0.05f);

		// Assigning value invokes ChangeGraphics only when it differs from the current value, and
		// that first call only sets dropDownInitialized. For level 1 the flag is set here
		// directly.
		dropDownButton.value = DataBase.dataBaseScript.graphicsLevel;
		if(DataBase.dataBaseScript.graphicsLevel == 1)
		{
			dropDownInitialized = true;
		}

		yield return new WaitForSeconds(0.05f);

		settingMenu.SetActive(false);
		settingMenu.GetComponent<CanvasGroup>().alpha = 1f;
	}

	/// <summary>
	/// If the clicked toggle turned on, its partner is turned off and the setting is saved. If it
	/// turned off, it is forced back on, so one toggle of the pair stays on. Example: index 1
	/// turned on sets autoFire[0] off and saves autoFire = false.
	/// </summary>
	public void AutoFire(int index)
	{
		if(!isEnabled)
		{
			return;
		}

		isEnabled = false;

		if(autoFire[index].isOn)
		{
			if(index == 0)
			{
				autoFire[1].isOn = false;
				DataBase.dataBaseScript.autoFire = true;
				DataBase.dataBaseScript.Save();
			}
			else
			{
				autoFire[0].isOn = false;
				DataBase.dataBaseScript.autoFire = false;
				DataBase.dataBaseScript.Save();
			}
		}
		else
		{
			autoFire[index].isOn = true;
		}

		isEnabled = true;
	}

	/// <summary>
	/// Same pairing logic as AutoFire, applied to the sound setting.
	/// </summary>
	public void Sound(int index)
	{
		if(!isEnabled)
		{
			return;
		}

		isEnabled = false;

		if(sound[index].isOn)
		{
			if(index == 0)
			{
				sound[1].isOn = false;
				DataBase.dataBaseScript.sound = true;
				DataBase.dataBaseScript.Save();
			}
			else
			{
				sound[0].isOn = false;
				DataBase.dataBaseScript.sound = false;
				DataBase.dataBaseScript.Save();
			}
		}
		else
		{
			sound[index].isOn = true;
		}

		isEnabled = true;
	}

	/// <summary>
	/// Same pairing logic, and it also shows or hides fpsUI immediately.
	/// </summary>
	public void ShowFps(int index)
	{
		if(!isEnabled)
		{
			return;
		}

		isEnabled = false;

		if(showFps[index].isOn)
		{
			if(index == 0)
			{
				showFps[1].isOn = false;
				DataBase.dataBaseScript.showFps = true;
				fpsUI.SetActive(true);
				DataBase.dataBaseScript.Save();
			}
			else
			{
				showFps[0].isOn = false;
				DataBase.dataBaseScript.showFps = false;
				fpsUI.SetActive(false);
				DataBase.dataBaseScript.Save();
			}
		}
		else
		{
			showFps[index].isOn = true;
		}

		isEnabled = true;
	}

	/// <summary>
	/// Same pairing logic, applied to the blood setting.
	/// </summary>
	public void Bloody(int index)
	{
		if(!isEnabled)
		{
			return;
		}

		isEnabled = false;

		if(bloody[index].isOn)
		{
			if(index == 0)
			{
				bloody[1].isOn = false;
				DataBase.dataBaseScript.bloody = true;
				DataBase.dataBaseScript.Save();
			}
			else
			{
				bloody[0].isOn = false;
				DataBase.dataBaseScript.bloody = false;
				DataBase.dataBaseScript.Save();
			}
		}
		else
		{
			bloody[index].isOn = true;
		}

		isEnabled = true;
	}

	public void TurnOnTheSettingMenu()
	{
		mainButton.SetActive(false);
		settingMenu.SetActive(true);
	}

	public void TurnOffTheSettingMenu()
	{
		mainButton.SetActive(true);
		settingMenu.SetActive(false);
	}

	public void TurnOnTheAboutMenu()
	{
		mainButton.SetActive(false);
		aboutMenu.SetActive(true);
	}

	public void TurnOffTheAboutMenu()
	{
		mainButton.SetActive(true);
		aboutMenu.SetActive(false);
	}

	/// <summary>
	/// Only a rise in level, such as 1 to 2, opens the confirmation window; lowering it does not.
	/// The new level is then saved and applied through resolution, the main camera's image effects
	/// if that component exists, and materialEvent.
	/// </summary>
	public void ChangeGraphics(Dropdown dropDown)
	{
		if(dropDownInitialized)
		{
			if(DataBase.dataBaseScript.graphicsLevel < dropDown.value)
			{
				TurnOnGraphicsChangeUI();
			}

			DataBase.dataBaseScript.graphicsLevel = dropDown.value;
			DataBase.dataBaseScript.Save();

			SetResolution.setResolutionScript.SetScreenResolution();

			ImageEffectManager imageEffectManager = Camera.main.GetComponent<ImageEffectManager>();
			if(imageEffectManager)
			{
				imageEffectManager.ChangeEffect();
			}

			ChangeMaterial();
		}

		dropDownInitialized = true;
	}

	/// <summary>
	/// The event is static, so listeners can subscribe without a reference to this menu. It is null
	/// when there are no subscribers, which is why ChangeMaterial checks it before raising it.
	/// </summary>
	public delegate void MaterialDel();
	public static event MaterialDel materialEvent;
	void ChangeMaterial()
	{
		if(materialEvent != null)
		{
			materialEvent();	
		}
	}

	public void TurnOnGraphicsChangeUI()
	{
		sureWin.SetActive(true);
		graphicsChangeUI.SetActive(true);
	}

	public void TurnOffGraphicsChangeUI()
	{
		sureWin.SetActive(false);
		graphicsChangeUI.SetActive(false);
	}

	void LoadSensitivity()
	{
		sensitivityUI.value = DataBase.dataBaseScript.sensitivity;
	}

	/// <summary>
	/// The value is stored in memory at once, but each slider move restarts a 0.5 s timer. Save
	/// therefore runs once, 0.5 s after the slider stops moving.
	/// </summary>
	public void ChangeSensitivity()
	{
		DataBase.dataBaseScript.sensitivity = sensitivityUI.value;
		CancelInvoke("SaveSensitivity");
		Invoke("SaveSensitivity", 0.5f);
	}

	void SaveSensitivity()
	{
		DataBase.dataBaseScript.Save();
	}
}
