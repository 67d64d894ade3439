using UnityEngine;

public class ImageEffectManager : MonoBehaviour
{
	public Behaviour[] effects;
	public int targetGraphics = 2;

	// As SetResolution and SettingMenu: the menu's DataBase is loaded by StartMenu.Start.
	void Start()
	{
		// Delayed 0.1 s so that StartMenu.Start has already loaded graphicsLevel.
		Invoke("ChangeEffect", 0.1f);
	}

	public void ChangeEffect()
	{
		for(int i = 0; i < effects.Length; i++)
		{
			// Effects are on only when graphicsLevel reaches targetGraphics. For example, level 1
			// with target 2 turns them off.
			effects[i].enabled = DataBase.dataBaseScript.graphicsLevel >= targetGraphics;
		}
	}
}
