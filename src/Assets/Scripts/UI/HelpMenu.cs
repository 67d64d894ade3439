/*
 * Drives a tabbed help screen: each handler takes the clicked button, tints it with the highlight
 * colour, shows the panel whose field matches the button's name, then resets the previously
 * selected button to half-transparent black and hides its panel. The four public handlers run
 * identical steps, so the result depends only on the button object passed in, not on which handler
 * it is wired to. The current selection is remembered in lastButton between calls; apart from the
 * colorBlock scratch value, it is the only state the handlers share.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HelpMenu : MonoBehaviour
{
    /// <summary>
    /// Panels are shown or hidden by button name: a button named "About", "MainMenu", "Commander"
    /// or "Mercenary" toggles the matching one of these four objects, and any other name changes
    /// colours but no panel.
    /// </summary>
    public GameObject about;
    public GameObject mainMenu;
    public GameObject commander;
    public GameObject mercenary;
    /// <summary>
    /// Currently selected tab button. It is public, so a button assigned here in the Inspector
    /// counts as selected from the start, and its panel is hidden on the first click of another
    /// tab.
    /// </summary>
    public GameObject lastButton;
    /// <summary>
    /// Scratch copy of a Button's colours. ColorBlock is a struct, so edits reach the button only
    /// when the whole block is assigned back to Button.colors.
    /// </summary>
    ColorBlock colorBlock;

    /// <summary>
    /// Handles a tab click. Clicking the already selected button does nothing, so repeated clicks
    /// neither hide the open panel nor re-tint it.
    /// </summary>
    public void AboutButton(GameObject button)
    {
        if (button != lastButton)
        {
            colorBlock = button.GetComponent<Button>().colors;
            // Normal and highlighted states get the same colour, so the selected tab keeps its
            // tint while the pointer hovers over it.
            colorBlock.normalColor = new Color(1f, 0.41f, 0.09f, 1f);
            colorBlock.highlightedColor = new Color(1f, 0.41f, 0.09f, 1f);
            // This write-back is required: without it the edited struct copy is discarded and the
            // button's look does not change.
            button.GetComponent<Button>().colors = colorBlock;

            // This is an exact, case-sensitive match on the GameObject name; renaming a button in
            // the scene stops it from opening a panel.
            switch (button.name)
            {
                case "About":
                    about.SetActive(true);
                    break;
                case "MainMenu":
                    mainMenu.SetActive(true);
                    break;
                case "Commander":
                    commander.SetActive(true);
                    break;
                case "Mercenary":
                    mercenary.SetActive(true);
                    break;
            }

            // Unity's implicit bool on objects is false both for null and for a destroyed button,
            // so the first click with no previous selection only shows the new panel.
            if (lastButton)
            {
                colorBlock = lastButton.GetComponent<Button>().colors;
                // Restores the unselected look: black at half alpha for both normal and
                // highlighted states.
                colorBlock.normalColor = new Color(0f, 0f, 0f, 0.5f);
                colorBlock.highlightedColor = new Color(0f, 0f, 0f, 0.5f);
                lastButton.GetComponent<Button>().colors = colorBlock;

                switch (lastButton.name)
                {
                    case "About":
                        about.SetActive(false);
                        break;
                    case "MainMenu":
                        mainMenu.SetActive(false);
                        break;
                    case "Commander":
                        commander.SetActive(false);
                        break;
                    case "Mercenary":
                        mercenary.SetActive(false);
                        break;
                }
            }

            // Recorded last so the next click can undo this selection's tint and panel.
            lastButton = button;
        }
    }

    /// <summary>
    /// Same steps as AboutButton; the panel shown comes from the passed button's name, not from
    /// this method's name.
    /// </summary>
    public void MainMenuButton(GameObject button)
    {
        if (button != lastButton)
        {
            colorBlock = button.GetComponent<Button>().colors;
            colorBlock.normalColor = new Color(1f, 0.41f, 0.09f, 1f);
            colorBlock.highlightedColor = new Color(1f, 0.41f, 0.09f, 1f);
            button.GetComponent<Button>().colors = colorBlock;

            switch (button.name)
            {
                case "About":
                    about.SetActive(true);
                    break;
                case "MainMenu":
                    mainMenu.SetActive(true);
                    break;
                case "Commander":
                    commander.SetActive(true);
                    break;
                case "Mercenary":
                    mercenary.SetActive(true);
                    break;
            }

            if (lastButton)
            {
                colorBlock = lastButton.GetComponent<Button>().colors;
                colorBlock.normalColor = new Color(0f, 0f, 0f, 0.5f);
                colorBlock.highlightedColor = new Color(0f, 0f, 0f, 0.5f);
                lastButton.GetComponent<Button>().colors = colorBlock;

                switch (lastButton.name)
                {
                    case "About":
                        about.SetActive(false);
                        break;
                    case "MainMenu":
                        mainMenu.SetActive(false);
                        break;
                    case "Commander":
                        commander.SetActive(false);
                        break;
                    case "Mercenary":
                        mercenary.SetActive(false);
                        break;
                }
            }

            lastButton = button;
        }
    }

    /// <summary>
    /// Same steps as AboutButton, keyed on the passed button's name.
    /// </summary>
    public void CommanderButton(GameObject button)
    {
        if (button != lastButton)
        {
            colorBlock = button.GetComponent<Button>().colors;
            colorBlock.normalColor = new Color(1f, 0.41f, 0.09f, 1f);
            colorBlock.highlightedColor = new Color(1f, 0.41f, 0.09f, 1f);
            button.GetComponent<Button>().colors = colorBlock;

            switch (button.name)
            {
                case "About":
                    about.SetActive(true);
                    break;
                case "MainMenu":
                    mainMenu.SetActive(true);
                    break;
                case "Commander":
                    commander.SetActive(true);
                    break;
                case "Mercenary":
                    mercenary.SetActive(true);
                    break;
            }

            if (lastButton)
            {
                colorBlock = lastButton.GetComponent<Button>().colors;
                colorBlock.normalColor = new Color(0f, 0f, 0f, 0.5f);
                colorBlock.highlightedColor = new Color(0f, 0f, 0f, 0.5f);
                lastButton.GetComponent<Button>().colors = colorBlock;

                switch (lastButton.name)
                {
                    case "About":
                        about.SetActive(false);
                        break;
                    case "MainMenu":
                        mainMenu.SetActive(false);
                        break;
                    case "Commander":
                        commander.SetActive(false);
                        break;
                    case "Mercenary":
                        mercenary.SetActive(false);
                        break;
                }
            }

            lastButton = button;
        }
    }

    /// <summary>
    /// Same steps as AboutButton, keyed on the passed button's name.
    /// </summary>
    public void MercenaryButton(GameObject button)
    {
        if (button != lastButton)
        {
            colorBlock = button.GetComponent<Button>().colors;
            colorBlock.normalColor = new Color(1f, 0.41f, 0.09f, 1f);
            colorBlock.highlightedColor = new Color(1f, 0.41f, 0.09f, 1f);
            button.GetComponent<Button>().colors = colorBlock;

            switch (button.name)
            {
                case "About":
                    about.SetActive(true);
                    break;
                case "MainMenu":
                    mainMenu.SetActive(true);
                    break;
                case "Commander":
                    commander.SetActive(true);
                    break;
                case "Mercenary":
                    mercenary.SetActive(true);
                    break;
            }

            if (lastButton)
            {
                colorBlock = lastButton.GetComponent<Button>().colors;
                colorBlock.normalColor = new Color(0f, 0f, 0f, 0.5f);
                colorBlock.highlightedColor = new Color(0f, 0f, 0f, 0.5f);
                lastButton.GetComponent<Button>().colors = colorBlock;

                switch (lastButton.name)
                {
                    case "About":
                        about.SetActive(false);
                        break;
                    case "MainMenu":
                        mainMenu.SetActive(false);
                        break;
                    case "Commander":
                        commander.SetActive(false);
                        break;
                    case "Mercenary":
                        mercenary.SetActive(false);
                        break;
                }
            }

            lastButton = button;
        }
    }
}
