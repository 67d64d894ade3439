/*
 * Shows a money value and a count for each stored weapon in UI Text components. Start fills these
 * from Military.dat when the file parses, and keeps the scene's values when the file is missing or
 * its JSON is malformed. RefreshAndSave redraws the texts, then writes both values back to the
 * same file.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class MilitaryMenu : MonoBehaviour
{
	public float money;
	public Text moneyV;
	public GameObject[] weaponStored;
	public int[] weaponAmount;

	void Start()
	{
		string path = Path.Combine(Application.persistentDataPath, "Military.dat");

		if(File.Exists(path))
		{
			MilitaryData military = new MilitaryData();
			bool valid = true;
			try
			{
				JsonUtility.FromJsonOverwrite(File.ReadAllText(path), military);
			}
			catch(System.ArgumentException)
			{
				valid = false;
			}

			if(valid)
			{
				money = military.money;

				// The scene decides how many weapons there are: keep its array.
				for(int i = 0; i < weaponAmount.Length && i < military.weaponAmount.Length; i++)
				{
					weaponAmount[i] = military.weaponAmount[i];
				}
			}
		}

		Refresh();
	}

	public void RefreshAndSave()
	{
		Refresh();

		MilitaryData military = new MilitaryData();
		military.money = money;
		// The scene's own array is saved, so the file always holds the scene's weapon count.
		military.weaponAmount = weaponAmount;

		File.WriteAllText(Path.Combine(Application.persistentDataPath, "Military.dat"), JsonUtility.ToJson(military));
	}

	// The money and the amount of each stored weapon, shown in its Text.
	void Refresh()
	{
		moneyV.text = money.ToString();

		for(int i = 0; i < weaponStored.Length; i++)
		{
			// Each entry in weaponStored needs an entry at the same index in weaponAmount and a
			// Text component on itself or a child.
			weaponStored[i].GetComponentInChildren<Text>().text = weaponAmount[i].ToString();
		}
	}

	[System.Serializable]
	public class MilitaryData
	{
		public float money;
		/// <summary>
		/// If the file has no weaponAmount key, this stays empty and Start's copy loop runs zero
		/// times.
		/// </summary>
		public int[] weaponAmount = new int[0];
	}
}
