/*
 * A name label that UnitSync moves and PlayerNameRender shows or hides. It can be tinted by index,
 * and it returns to its pool by deactivating itself once its unit is gone.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerNameUI : MonoBehaviour
{
    public Text playerName;
    [HideInInspector]
    public GameObject unitSync;

    // UnitSync moves the label every frame; PlayerNameRender shows it while the unit is seen.
    void Update()
    {
        // A destroyed unit object tests false, so its label recycles itself on the next frame.
        if (!unitSync)
        {
            Recycle();
        }
    }

    public void Hide()
    {
        playerName.enabled = false;
    }

    public void ChangeColor(int colorIndex)
    {
        switch (colorIndex)
        {
            case 0:
                playerName.color = Color.white;
                break;
            case 1:
                // Index 1 gives yellow and 2 gives red; any index other than 0 to 2 leaves the
                // color unchanged.
                playerName.color = new Color(1f, 0.92f, 0.016f, 1f);
                break;
            case 2:
                playerName.color = new Color(1f, 0f, 0f, 1f);
                break;
        }
    }

    public void Recycle()
    {
        unitSync = null;
        gameObject.SetActive(false);
    }
}
