/*
 * Lets the player move and resize eight HUD controls and keeps the layout between sessions as JSON
 * in HUD.dat under Application.persistentDataPath. Each control has two transforms: a live one and
 * an "M" copy that SetAsDefault resets and Save reads from. Start records the live controls' scene
 * position and scale as defaults, then calls Load. While a transform is selected, Update moves it
 * to the pointer and the slider sets its scale to slider value plus one. Save writes the M copies
 * to disk and copies them onto the live controls; Load applies a saved layout only when it was
 * stored at the current screen resolution, and otherwise resets and saves again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;

/// <summary>
/// Serializable x, y, z holder that HUD stores in place of Vector3; the constructor copies the
/// three components.
/// </summary>
[System.Serializable]
class Vector3S {

    public float x;
    public float y;
    public float z;

    public Vector3S(Vector3 _vector3) {
        x = _vector3.x;
        y = _vector3.y;
        z = _vector3.z;
    }

    /// <summary>
    /// Builds a new Vector3 on each read, so changing the result never alters the stored fields.
    /// </summary>
    public Vector3 ToVector3 {
        get {
            return new Vector3(x, y, z);
        }
    }

}

/// <summary>
/// Shape of the JSON in HUD.dat: one position and one scale per control, plus the resolution the
/// layout was saved at.
/// </summary>
[System.Serializable]
class HUD {

    public Vector3S fire1Pos = new Vector3S(Vector3.zero);
    public Vector3S fire2Pos = new Vector3S(Vector3.zero);
    public Vector3S aimPos = new Vector3S(Vector3.zero);
    public Vector3S reloadPos = new Vector3S(Vector3.zero);
    public Vector3S grenadePos = new Vector3S(Vector3.zero);
    public Vector3S obstaclePos = new Vector3S(Vector3.zero);
    public Vector3S switchGunPos = new Vector3S(Vector3.zero);
    public Vector3S replaceGunPos = new Vector3S(Vector3.zero);

    public Vector3S fire1Scale = new Vector3S(Vector3.zero);
    public Vector3S fire2Scale = new Vector3S(Vector3.zero);
    public Vector3S aimScale = new Vector3S(Vector3.zero);
    public Vector3S reloadScale = new Vector3S(Vector3.zero);
    public Vector3S grenadeScale = new Vector3S(Vector3.zero);
    public Vector3S obstacleScale = new Vector3S(Vector3.zero);
    public Vector3S switchGunScale = new Vector3S(Vector3.zero);
    public Vector3S replaceGunScale = new Vector3S(Vector3.zero);

    /// <summary>
    /// Load compares these with the current screen, so a file without these keys keeps 960x640 and
    /// passes the check only at that resolution.
    /// </summary>
    public int currentResolutionWidth = 960;
    public int currentResolutionHeight = 640;

}

public class CustomizeHUD : MonoBehaviour {

    public GameObject menuUI;
    public GameObject customizableUI;

    /// <summary>
    /// Live controls, which only Save and Load change in this class.
    /// </summary>
    public Transform fire1;
    public Transform fire2;
    public Transform aim;
    public Transform reload;
    public Transform grenade;
    public Transform obstacle;
    public Transform switchGun;
    public Transform replaceGun;

    /// <summary>
    /// Editable copies that SetAsDefault resets and Save reads; Load keeps them in step with the
    /// live controls.
    /// </summary>
    public Transform fire1M;
    public Transform fire2M;
    public Transform aimM;
    public Transform reloadM;
    public Transform grenadeM;
    public Transform obstacleM;
    public Transform switchGunM;
    public Transform replaceGunM;

    public Slider slider;

    /// <summary>
    /// Captured in Start from the live controls before Load runs, so they hold the scene layout
    /// rather than any saved one.
    /// </summary>
    private Vector3 fire1DefaultPos;
    private Vector3 fire2DefaultPos;
    private Vector3 aimDefaultPos;
    private Vector3 reloadDefaultPos;
    private Vector3 grenadeDefaultPos;
    private Vector3 obstacleDefaultPos;
    private Vector3 switchGunDefaultPos;
    private Vector3 replaceGunDefaultPos;

    private Vector3 fire1DefaultScale;
    private Vector3 fire2DefaultScale;
    private Vector3 aimDefaultScale;
    private Vector3 reloadDefaultScale;
    private Vector3 grenadeDefaultScale;
    private Vector3 obstacleDefaultScale;
    private Vector3 switchGunDefaultScale;
    private Vector3 replaceGunDefaultScale;

    /// <summary>
    /// selectedTrans is the transform being edited; lastTrans is the previous selection, whose
    /// highlight is switched off when another is picked.
    /// </summary>
    private Transform selectedTrans;
    private Transform lastTrans;

    /// <summary>
    /// allowMove is cleared by StopMoveButton; allowChangeScale stops ChangeButtonScale from acting
    /// while LoadScaleAsSliderValue sets the slider.
    /// </summary>
    private bool allowMove;
    private bool allowChangeScale;

    void Start() {

        fire1DefaultPos = fire1.position;
        fire2DefaultPos = fire2.position;
        aimDefaultPos = aim.position;
        reloadDefaultPos = reload.position;
        grenadeDefaultPos = grenade.position;
        obstacleDefaultPos = obstacle.position;
        switchGunDefaultPos = switchGun.position;
        replaceGunDefaultPos = replaceGun.position;

        fire1DefaultScale = fire1.localScale;
        fire2DefaultScale = fire2.localScale;
        aimDefaultScale = aim.localScale;
        reloadDefaultScale = reload.localScale;
        grenadeDefaultScale = grenade.localScale;
        obstacleDefaultScale = obstacle.localScale;
        switchGunDefaultScale = switchGun.localScale;
        replaceGunDefaultScale = replaceGun.localScale;

        // Must follow the capture above, because Load may overwrite the live transforms the
        // defaults are read from.
        Load();

    }
	
	void Update() 
    {
        if (selectedTrans && allowMove) 
        {
            // In the Windows player and editor the selection follows the mouse every frame, button
            // held or not; elsewhere it follows the first touch and stays put when nothing touches
            // the screen.
            if (Application.platform == RuntimePlatform.WindowsPlayer || 
                Application.platform == RuntimePlatform.WindowsEditor)
            {
                selectedTrans.position = Input.mousePosition;
            }
            else if (Input.touchCount > 0)
            {
                selectedTrans.position = Input.GetTouch(0).position;
            }
            
        }
        
	}

    public void OpenCustomizableUI() {

        menuUI.SetActive(false);
        customizableUI.SetActive(true);

    }

    /// <summary>
    /// Both the new and previous transforms need a child named "HighLight"; Find returns null
    /// otherwise and reading .gameObject from it throws.
    /// </summary>
    public void StartMoveButton(Transform _buttonTrans) {

        selectedTrans = _buttonTrans;
        allowMove = true;

        slider.gameObject.SetActive(true);

        if (lastTrans) {
            GameObject _highLight01 = lastTrans.Find("HighLight").gameObject;
            _highLight01.SetActive(false);
        }

        GameObject _highLight02 = selectedTrans.Find("HighLight").gameObject;
        _highLight02.SetActive(true);

        lastTrans = selectedTrans;

        // Brings the slider in line with the newly selected transform's scale.
        LoadScaleAsSliderValue();

    }

    public void StopMoveButton() {

        allowMove = false;

    }

    public void LoadScaleAsSliderValue() {

        if (selectedTrans) {
            // Setting slider.value can raise the slider's change event. With the flag cleared,
            // ChangeButtonScale ignores that call and leaves the scale as it is. Without it, a
            // scale x of 0.8 would clamp to 0 and then be rewritten as 1.
            allowChangeScale = false;
            // The slider shows scale minus one, clamped to 0..1: an x scale of 1.4 gives 0.4.
            slider.value = Mathf.Clamp(selectedTrans.localScale.x - 1f, 0f, 1f);
            allowChangeScale = true;
        }

    }

    public void ChangeButtonScale() {

        if (selectedTrans && allowChangeScale) {

            // Scales x and y equally and fixes z at 1; a slider value of 0.3 gives (1.3, 1.3, 1).
            selectedTrans.localScale = new Vector3(slider.value + 1f, slider.value + 1f, 1f);

        }

    }

    /// <summary>
    /// Resets only the M copies; the live controls change only when Save runs.
    /// </summary>
    public void SetAsDefault() {

        fire1M.position = fire1DefaultPos;
        fire2M.position = fire2DefaultPos;
        aimM.position = aimDefaultPos;
        reloadM.position = reloadDefaultPos;
        grenadeM.position = grenadeDefaultPos;
        obstacleM.position = obstacleDefaultPos;
        switchGunM.position = switchGunDefaultPos;
        replaceGunM.position = replaceGunDefaultPos;

        fire1M.localScale = fire1DefaultScale;
        fire2M.localScale = fire2DefaultScale;
        aimM.localScale = aimDefaultScale;
        reloadM.localScale = reloadDefaultScale;
        grenadeM.localScale = grenadeDefaultScale;
        obstacleM.localScale = obstacleDefaultScale;
        switchGunM.localScale = switchGunDefaultScale;
        replaceGunM.localScale = replaceGunDefaultScale;

    }

    /// <summary>
    /// Switches from the customization screen back to the menu, writes the M layout to disk, and
    /// then copies it onto the live controls.
    /// </summary>
    public void Save() {

        customizableUI.SetActive(false);
        menuUI.SetActive(true);

        HUD _newHUD = new HUD();

        _newHUD.fire1Pos = new Vector3S(fire1M.position);
        _newHUD.fire2Pos = new Vector3S(fire2M.position);
        _newHUD.aimPos = new Vector3S(aimM.position);
        _newHUD.reloadPos = new Vector3S(reloadM.position);
        _newHUD.grenadePos = new Vector3S(grenadeM.position);
        _newHUD.obstaclePos = new Vector3S(obstacleM.position);
        _newHUD.switchGunPos = new Vector3S(switchGunM.position);
        _newHUD.replaceGunPos = new Vector3S(replaceGunM.position);

        _newHUD.fire1Scale = new Vector3S(fire1M.localScale);
        _newHUD.fire2Scale = new Vector3S(fire2M.localScale);
        _newHUD.aimScale = new Vector3S(aimM.localScale);
        _newHUD.reloadScale = new Vector3S(reloadM.localScale);
        _newHUD.grenadeScale = new Vector3S(grenadeM.localScale);
        _newHUD.obstacleScale = new Vector3S(obstacleM.localScale);
        _newHUD.switchGunScale = new Vector3S(switchGunM.localScale);
        _newHUD.replaceGunScale = new Vector3S(replaceGunM.localScale);

        // Stored so that Load can reject a layout saved at a different resolution.
        _newHUD.currentResolutionWidth = Screen.currentResolution.width;
        _newHUD.currentResolutionHeight = Screen.currentResolution.height;

        // WriteAllText replaces any earlier HUD.dat.
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "HUD.dat"), JsonUtility.ToJson(_newHUD));

        fire1.position = fire1M.position;
        fire2.position = fire2M.position;
        aim.position = aimM.position;
        reload.position = reloadM.position;
        grenade.position = grenadeM.position;
        obstacle.position = obstacleM.position;
        switchGun.position = switchGunM.position;
        replaceGun.position = replaceGunM.position;

        fire1.localScale = fire1M.localScale;
        fire2.localScale = fire2M.localScale;
        aim.localScale = aimM.localScale;
        reload.localScale = reloadM.localScale;
        grenade.localScale = grenadeM.localScale;
        obstacle.localScale = obstacleM.localScale;
        switchGun.localScale = switchGunM.localScale;
        replaceGun.localScale = replaceGunM.localScale;

    }

    /// <summary>
    /// Handles three cases: no file, a usable file at the current resolution, and an unreadable
    /// file or one from another resolution.
    /// </summary>
    public void Load() {

        if (File.Exists(Path.Combine(Application.persistentDataPath, "HUD.dat"))) {

            HUD _HUD = new HUD();
            bool _valid = true;
            try {
                // FromJsonOverwrite fills only the fields present in the JSON; malformed text
                // raises ArgumentException, which marks the data invalid. Other exceptions are not
                // caught here.
                JsonUtility.FromJsonOverwrite(File.ReadAllText(Path.Combine(Application.persistentDataPath, "HUD.dat")), _HUD);
            } catch (System.ArgumentException) {
                _valid = false;
            }

            // For example, a layout saved at 1920x1080 and loaded at 1280x720 fails this check and
            // goes to the reset branch.
            if (_valid && _HUD.currentResolutionWidth == Screen.currentResolution.width && _HUD.currentResolutionHeight == Screen.currentResolution.height) {

                fire1.position = _HUD.fire1Pos.ToVector3;
                fire2.position = _HUD.fire2Pos.ToVector3;
                aim.position = _HUD.aimPos.ToVector3;
                reload.position = _HUD.reloadPos.ToVector3;
                grenade.position = _HUD.grenadePos.ToVector3;
                obstacle.position = _HUD.obstaclePos.ToVector3;
                switchGun.position = _HUD.switchGunPos.ToVector3;
                replaceGun.position = _HUD.replaceGunPos.ToVector3;

                fire1.localScale = _HUD.fire1Scale.ToVector3;
                fire2.localScale = _HUD.fire2Scale.ToVector3;
                aim.localScale = _HUD.aimScale.ToVector3;
                reload.localScale = _HUD.reloadScale.ToVector3;
                grenade.localScale = _HUD.grenadeScale.ToVector3;
                obstacle.localScale = _HUD.obstacleScale.ToVector3;
                switchGun.localScale = _HUD.switchGunScale.ToVector3;
                replaceGun.localScale = _HUD.replaceGunScale.ToVector3;

                // The M copies get the same values, so editing starts from the layout now in use.
                fire1M.position = _HUD.fire1Pos.ToVector3;
                fire2M.position = _HUD.fire2Pos.ToVector3;
                aimM.position = _HUD.aimPos.ToVector3;
                reloadM.position = _HUD.reloadPos.ToVector3;
                grenadeM.position = _HUD.grenadePos.ToVector3;
                obstacleM.position = _HUD.obstaclePos.ToVector3;
                switchGunM.position = _HUD.switchGunPos.ToVector3;
                replaceGunM.position = _HUD.replaceGunPos.ToVector3;

                fire1M.localScale = _HUD.fire1Scale.ToVector3;
                fire2M.localScale = _HUD.fire2Scale.ToVector3;
                aimM.localScale = _HUD.aimScale.ToVector3;
                reloadM.localScale = _HUD.reloadScale.ToVector3;
                grenadeM.localScale = _HUD.grenadeScale.ToVector3;
                obstacleM.localScale = _HUD.obstacleScale.ToVector3;
                switchGunM.localScale = _HUD.switchGunScale.ToVector3;
                replaceGunM.localScale = _HUD.replaceGunScale.ToVector3;

            } else {
                // Save always turns the menu on and the customization screen off. Restoring
                // activeSelf brings back the menu's earlier visibility, but the customization
                // screen stays off.
                bool _menuOpen = menuUI.activeSelf;
                SetAsDefault();
                Save();
                menuUI.SetActive(_menuOpen);
            }

        } else {

            // With no file, the M copies take the live scene layout; nothing is written until Save
            // runs.
            fire1M.position = fire1.position;
            fire2M.position = fire2.position;
            aimM.position = aim.position;
            reloadM.position = reload.position;
            grenadeM.position = grenade.position;
            obstacleM.position = obstacle.position;
            switchGunM.position = switchGun.position;
            replaceGunM.position = replaceGun.position;

            fire1M.localScale = fire1.localScale;
            fire2M.localScale = fire2.localScale;
            aimM.localScale = aim.localScale;
            reloadM.localScale = reload.localScale;
            grenadeM.localScale = grenade.localScale;
            obstacleM.localScale = obstacle.localScale;
            switchGunM.localScale = switchGun.localScale;
            replaceGunM.localScale = replaceGun.localScale;

        }

    }

}
