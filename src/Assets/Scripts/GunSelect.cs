/*
 * Handles the gun choice panel. It tracks the selected gun by button name, recolors the new and
 * previous buttons, hides or shows the panel and the item buttons, and shows a deploy hint for the
 * commander. lastGun holds the currently highlighted button, and its starting value is kept so
 * GunSelectRefresh can return to it along with the name UMP45.
 */
using UnityEngine;
using UnityEngine.UI;

public class GunSelect : MonoBehaviour {

    public DataBase dataBase;
    public PlayerControl playerControl;
    public GameObject uiDisplay;//Used to display or hide this structure
    public GameObject lastGun;
    public string selectedGun;
    public GameObject[] gunSelectInital;
    public GameObject item01;
    public GameObject item02;
    public Text progressCheck;
    public Text mercenariesAmount;
    public GameObject attention;

    public GameObject[] commanderBuild;
    /// <summary>
    /// Holds one counter per commanderBuild entry; CommanderGunRefresh sets each counter back to
    /// zero.
    /// </summary>
    private int[] willBuildAmount;

    private ColorBlock colorBlock;
    private GameObject lastGunTemp;

    void Start() {
        dataBase = GameObject.Find("DataBase").GetComponent<DataBase>();
        selectedGun = "UMP45";
        lastGunTemp = lastGun;

        willBuildAmount = new int[commanderBuild.Length];

        // The two item buttons are hidden when there are no grenades or equipment is 0.
        if (dataBase.grenadeTemp <= 0 || DataBase.dataBaseScript.equipment == 0) {
            item01.SetActive(false);
            item02.SetActive(false);
        }

    }
	
    //Selected different gun
    public void SelectGun(GameObject gun) {
        // Choosing the button that is already selected changes nothing, because buttons are
        // compared by name.
        if (gun.name != lastGun.name) {

            //Change selected gun's name
            selectedGun = gun.name;
            //Change selected color
            colorBlock = gun.GetComponent<Button>().colors;
            // Orange marks the chosen button and a faint white at alpha 0.12 marks the rest. The
            // highlighted color is set too, so hovering keeps the same look.
            colorBlock.normalColor = new Color(1f, 0.41f, 0.09f, 1f);
            colorBlock.highlightedColor = new Color(1f, 0.41f, 0.09f, 1f);
            gun.GetComponent<Button>().colors = colorBlock;
            //Change lastGun's color
            colorBlock = lastGun.GetComponent<Button>().colors;
            colorBlock.normalColor = new Color(1f, 1f, 1f, 0.12f);
            colorBlock.highlightedColor = new Color(1f, 1f, 1f, 0.12f);
            lastGun.GetComponent<Button>().colors = colorBlock;
            //Change lastGun
            lastGun = gun;

        }
    }

    //Complete Select
    public void CompleteSelect() {
        uiDisplay.SetActive(false);
    }

    public void ShowGunSelect() {
        uiDisplay.SetActive(true);
    }

    //Reset gunselect information
    public void GunSelectRefresh() {

        // The current button is dimmed first, then the starting button is restored and
        // highlighted. If both are the same button, it ends up highlighted.
        colorBlock = lastGun.GetComponent<Button>().colors;
        colorBlock.normalColor = new Color(1f, 1f, 1f, 0.12f);
        colorBlock.highlightedColor = new Color(1f, 1f, 1f, 0.12f);
        lastGun.GetComponent<Button>().colors = colorBlock;

        lastGun = lastGunTemp;
        selectedGun = "UMP45";

        colorBlock = lastGun.GetComponent<Button>().colors;
        colorBlock.normalColor = new Color(1f, 0.41f, 0.09f, 1f);
        colorBlock.highlightedColor = new Color(1f, 0.41f, 0.09f, 1f);
        lastGun.GetComponent<Button>().colors = colorBlock;

    }

    //Refresh Items' sync
    public void ItemRefresh() {

        // This method only ever deactivates the two items; it never turns them back on.
        if (PlayerControl.soldierControlled == false) {
            //Soldier interface
            item01.SetActive(false);
            item02.SetActive(false);
        } else {
            if (dataBase.grenadeTemp <= 0 || DataBase.dataBaseScript.equipment == 0) {
                item01.SetActive(false);
                item02.SetActive(false);
            }
        }

    }

    //COMMANDER'S GUNS

    //Commander refresh
    public void CommanderGunRefresh() {

        for (int i = 0; i < willBuildAmount.Length; i++) {
            willBuildAmount[i] = 0;
        }

    }

    //Show the deploy hint
    public void BuildAdd(GameObject gunObj) {

        // Language 0 gives English text and 1 gives Chinese. Any other value keeps the previous
        // text, and WordsAlpha.Run is called either way.
        if (DataBase.dataBaseScript.language == 0) {
            attention.GetComponent<Text>().text = "Drag it to the ground can deploy your unit!";
        } else if (DataBase.dataBaseScript.language == 1) {
            attention.GetComponent<Text>().text = "拖动图标到地面来部署你的单位!";
        }
        attention.GetComponent<WordsAlpha>().Run();

    }

}
