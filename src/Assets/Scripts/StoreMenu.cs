/*
 * Runs a weapon store. Clicking a gun button highlights it, shows its stats, and sets the unit
 * cost; the slider picks a quantity, and the total shown is quantity times cost. Buy opens a
 * confirmation with a select-gun, enough or not-enough panel; Yes adds the quantity to
 * militaryMenu and deducts the money, and No closes every panel. lastGun and gunCost carry the
 * current selection between these calls, and a gunCost of 0 means nothing is selected.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreMenu : MonoBehaviour
{
	public Guns ump45;
	public Guns scar;
	public Guns m870;
	public Guns awm;
	public Guns ak12;
	public Guns spas12;
	public Guns m82a1;
	public Guns m249;
	public Guns railGun1;
	public Guns railGun2;

	public Text damage;
	public Text fireRate;
	public Text recoil;
	public Text stun;
	public Text knockBack;
	public Text ammo;

	public Slider slider;
	public Text amount;
	public Text total;

	public Text amountSure;
	public Text totalSure;

	public GameObject sure;
	public GameObject enough;
	public GameObject notEnough;
	public GameObject selectGun;
	public GameObject checkGun;

	public MilitaryMenu militaryMenu;

	GameObject lastGun;
    ColorBlock colorBlock;

    float gunCost;
    Guns gunAttribute;

	void Start()
	{
		
	}

	/// <summary>
	/// The clicked button is highlighted orange, then the previous one is reset to faint white.
	/// Clicking the same button twice therefore ends with it faint and the selection cleared,
	/// because gun equals lastGun.
	/// </summary>
	public void Gun(GameObject gun)
	{
		colorBlock = gun.GetComponent<Button>().colors;
		colorBlock.normalColor = new Color(1.0f, 0.41f, 0.09f, 1.0f);
		colorBlock.highlightedColor = new Color(1.0f, 0.41f, 0.09f, 1.0f);
		gun.GetComponent<Button>().colors = colorBlock;

		if(lastGun)
        {
            colorBlock = lastGun.GetComponent<Button>().colors;
			colorBlock.normalColor = new Color(1.0f, 1.0f, 1.0f, 0.12f);
			colorBlock.highlightedColor = new Color(1.0f, 1.0f, 1.0f, 0.12f);
            lastGun.GetComponent<Button>().colors = colorBlock;
        }

        if(gun == lastGun)
        {
        	gunCost = 0f;
        	lastGun = null;
			// gunCost was just zeroed, so the total shows 0C.
			total.text =  (slider.value * gunCost).ToString() + "C";

        	damage.text = "---";
			fireRate.text = "---";
			recoil.text = "---";
			stun.text = "---";
			knockBack.text = "---";
			ammo.text = "---";
        }
        else
        {
        	gunCost = gun.GetComponent<GunInfo>().cost;
			lastGun = gun;
			total.text =  (slider.value * gunCost).ToString() + "C";

			// The stats source is chosen by the button's GameObject name. Names not listed leave
			// gunAttribute unchanged; the two grenades use fixed text below instead.
			switch(gun.name)
			{
				case "UMP45":
					gunAttribute = ump45;
					break;
				case "Scar":
					gunAttribute = scar;
					break;
				case "L115A3":
					gunAttribute = awm;
					break;
				case "M870":
					gunAttribute = m870;
					break;
				case "AK12":
					gunAttribute = ak12;
					break;
				case "SPAS12":
					gunAttribute = spas12;
					break;
				case "M249":
					gunAttribute = m249;
					break;
				case "M82A1":
					gunAttribute = m82a1;
					break;
				case "Plasma Rifle":
					gunAttribute = railGun1;
					break;
				case "RailGun":
					gunAttribute = railGun2;
					break;
			}

			if(gun.name == "Grenade")
			{
				damage.text = "2000";
				fireRate.text = "---";
				recoil.text = "---";
				stun.text = "100%/0.5s";
				knockBack.text = "---";
				ammo.text = "---";
			}
			else if(gun.name == "InGrenade")
			{
				damage.text = "0";
				fireRate.text = "---";
				recoil.text = "---";
				stun.text = "100%/4s";
				knockBack.text = "---";
				ammo.text = "---";
			}
			else
			{
				// These two guns show per-pellet damage times 8, for example "50x8".
				if(gun.name == "M870" || gun.name == "SPAS12")
				{
					damage.text = gunAttribute.damage.ToString() + "x8";
				}
				else
				{
					damage.text = gunAttribute.damage.ToString();
				}
				fireRate.text = gunAttribute.fireRate.ToString() + "s";
				recoil.text = gunAttribute.recoil.ToString();
				stun.text = gunAttribute.lagProb.ToString() + "%/" + gunAttribute.lagTime.ToString() + "s";
				knockBack.text = gunAttribute.knockBackProb.ToString() + "%/" + gunAttribute.knockBack.ToString() + "s";
				ammo.text = gunAttribute.ammo.ToString();
			}
        }
	}

	public void AmountVC()
	{
		amount.text = slider.value.ToString();

		total.text =  (slider.value * gunCost).ToString() + "C";
	}

	public void Buy()
	{
		sure.SetActive(true);

		// A cost of 0 means no gun is selected, so only the select-gun prompt opens.
		if(gunCost == 0f)
		{
			selectGun.SetActive(true);
		}
		else
		{
			// Example: quantity 3 at cost 150 needs at least 450 money to show the enough panel.
			if(militaryMenu.money >= slider.value * gunCost)
			{
				enough.SetActive(true);
				amountSure.text = slider.value.ToString();
				totalSure.text = (slider.value * gunCost).ToString();
			}
			else
			{
				notEnough.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Expects a selected gun (lastGun set), as when Buy showed the enough panel. The quantity is
	/// added to every stored weapon whose name equals the selected button's name. The money is then
	/// reduced by the total, and the slider is reset to 1 before RefreshAndSave persists the
	/// result.
	/// </summary>
	public void Yes()
	{
		enough.SetActive(false);
		notEnough.SetActive(false);
		checkGun.SetActive(true);

		for(int i = 0; i < militaryMenu.weaponStored.Length; i++)
		{
			if(lastGun.name == militaryMenu.weaponStored[i].name)
			{
				militaryMenu.weaponAmount[i] += (int)slider.value;
			}
		}

		militaryMenu.money -= slider.value * gunCost;
		militaryMenu.moneyV.text = militaryMenu.money.ToString();

		slider.value = 1;
 
		militaryMenu.RefreshAndSave();
	}

	public void No()
	{
		enough.SetActive(false);
		notEnough.SetActive(false);
		selectGun.SetActive(false);
		checkGun.SetActive(false);
		sure.SetActive(false);
	}
}
