/*
 * Runs the profile selection menu over the shared SaveContainer held by GameManager. Start loads
 * the saved profiles and disables play, delete and the name field until a profile is picked.
 * SelectProfile either creates a profile or selects an existing one, then copies its name, stats
 * and class into the UI and shows the matching character model. The Change* handlers edit the
 * selected profile and call UpdateProfileButtons, which refreshes the button labels and writes the
 * whole container to disk, so every edit is saved at once. Deletion is split across
 * DeleteConfirmation, YesDelete and NoDelete, which open and close a confirmation panel.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DataManager : MonoBehaviour
{
    /// <summary>
    /// Tracks whether the delete confirmation panel is open; it is set together with the panel's
    /// active state.
    /// </summary>
    public enum DeleteConfirmationState
    {
        Default,DeleteConfirmation
    }

    /// <summary>
    /// After LoadManagerData this refers to the same SaveContainer object as
    /// GameManager.gmInstance.myContainer, so edits made through it change the shared data
    /// directly.
    /// </summary>
    public SaveContainer localContainer;

    //buttons
    public Button[] profileButtons;
    public Button playButton;
    public Button deleteButton;

    //leaderboard text
    public Text[] leaderText;

    //profile stuff
    public InputField nameField;
    public Text scoreText;
    /// <summary>
    /// -1 means no profile is selected; otherwise it indexes localContainer.players and is kept
    /// equal to localContainer.currentIndex.
    /// </summary>
    public int playerIndex;

    //deletion management
    public GameObject DeleteConfirmationPanel;
    private DeleteConfirmationState deleteConfirmationState;

    public Dropdown ClassDropdown;
    public Text ConstText;
    public Text StrText;
    public Text DexText;
    public GameObject characterPanel;

    /// <summary>
    /// Indexed by the profile's class index (0, 1, 2); at most one model is shown at a time.
    /// </summary>
    public GameObject[] CharacterModels;

    // Start is called before the first frame update
    void Start()
    {
        // GameManager creates the same folder in Awake, and this check makes it harmless to run
        // again here.
        if (!Directory.Exists("SaveFiles"))
        {
            Directory.CreateDirectory("SaveFiles");
        }

        // Besides loading, this refreshes the buttons, which also saves the container back to the
        // file.
        LoadManagerData();

        // -1 means no profile is selected; play, delete and the name field stay disabled until
        // SelectProfile sets an index.
        playerIndex = -1;

        playButton.interactable = false;
        deleteButton.interactable = false;
        nameField.interactable = false;

        DeleteConfirmationPanel.SetActive(false);
        CharacterModels[0].SetActive(false);
        CharacterModels[1].SetActive(false);
        CharacterModels[2].SetActive(false);

    }

    /// <summary>
    /// GameManager.LoadData deserializes a new SaveContainer from the file, so localContainer is
    /// replaced with that fresh object rather than updated in place.
    /// </summary>
    public void LoadManagerData()
    {
        GameManager.gmInstance.LoadData();

        localContainer = GameManager.gmInstance.myContainer;

        UpdateProfileButtons();
    }

    /// <summary>
    /// Hands localContainer back to GameManager before writing, so the file gets exactly what this
    /// menu holds.
    /// </summary>
    public void SaveManagerData()
    {
        GameManager.gmInstance.myContainer = localContainer;
        GameManager.gmInstance.SaveData();
    }


    /// <summary>
    /// Example: with two profiles, pressing button 2 fails the index check (2 &gt; 1), so
    /// AddProfile appends "Profile3" and it becomes index 2. Pressing button 0 just selects the
    /// first profile. currentIndex is set in both cases because the game scene reads it to find the
    /// active profile.
    /// </summary>
    public void SelectProfile(int buttonIndex) //runs when one of the buttons in the main menu buttons are pressed
    {
        if (buttonIndex > localContainer.players.Count - 1) //if the button pressed is beyond the current index's of the players list (AKA add profile button)
        {
            localContainer.AddProfile();
            playerIndex = localContainer.players.Count - 1;
            localContainer.currentIndex = playerIndex;
            UpdateProfileButtons();
        }
        else //if a profile has been selected
        {
            playerIndex = buttonIndex;
            localContainer.currentIndex = playerIndex;
        }

        //change strings to be from selected profile
        nameField.text = localContainer.players[playerIndex].GetName();

        // Stats are shown as text, and the ChangeConst, ChangeStr and ChangeDex handlers later
        // parse them back from here.
        ConstText.text = localContainer.players[playerIndex].GetCon().ToString();
        StrText.text = localContainer.players[playerIndex].GetStr().ToString();
        DexText.text = localContainer.players[playerIndex].GetDex().ToString();
        ClassDropdown.value = localContainer.players[playerIndex].GetPlayerClass();

        CharacterModels[0].SetActive(false);
        CharacterModels[1].SetActive(false);
        CharacterModels[2].SetActive(false);
        // currentIndex equals playerIndex at this point. The class index must be 0, 1 or 2 to
        // address a model.
        CharacterModels[localContainer.players[localContainer.currentIndex].GetPlayerClass()].SetActive(true);

        //allow play and delete button and the name field if a profile is selected
        playButton.interactable = true;
        deleteButton.interactable = true;
        nameField.interactable = true;
    }

    /// <summary>
    /// Resets only the displayed values and the selection. The container and the button
    /// interactability are left unchanged.
    /// </summary>
    public void ClearData()
    {
        nameField.text = "";

        ConstText.text = "0";
        StrText.text = "0";
        DexText.text = "0";

        CharacterModels[0].SetActive(false);
        CharacterModels[1].SetActive(false);
        CharacterModels[2].SetActive(false);

        playerIndex = -1;
    }

    /// <summary>
    /// The bounds check skips the deletion when playerIndex is past the end of the list. The order
    /// matters: UpdateProfileButtons saves the shortened list to the file before LoadManagerData
    /// reads the file back. If the reload ran first, the removed profile would come back from disk.
    /// localContainer.currentIndex is left as it was.
    /// </summary>
    public void YesDelete()
    {
        if (playerIndex < localContainer.players.Count)
        {
            localContainer.players.RemoveAt(playerIndex);

            UpdateProfileButtons();
            ClearData();
            playerIndex = -1;

            LoadManagerData();

            deleteConfirmationState = DeleteConfirmationState.Default;
            DeleteConfirmationPanel.SetActive(false);

            playButton.interactable = false;
            deleteButton.interactable = false;
            nameField.interactable = false;
        }
    }

    public void NoDelete()
    {
        deleteConfirmationState = DeleteConfirmationState.Default;
        DeleteConfirmationPanel.SetActive(false);
    }

    /// <summary>
    /// Example: with one profile, button 0 shows its name, button 1 reads "Add Profile" and the
    /// rest are hidden. With three profiles, no add button is shown. The add button reuses the slot
    /// right after the last profile, which is why SelectProfile treats any index past the list as
    /// "add". Every call ends by saving to disk.
    /// </summary>
    private void UpdateProfileButtons()//update current stats of buttons
    {
        for (int i = 0; i < profileButtons.Length; i++) //shut off all buttons
        {
            profileButtons[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < localContainer.players.Count; i++) //assign player stats to profiles
        {
            profileButtons[i].gameObject.SetActive(true);
            profileButtons[i].GetComponentInChildren<Text>().text = localContainer.players[i].GetName();            
        }

        if (localContainer.players.Count < 3)
        {
            profileButtons[localContainer.players.Count].gameObject.SetActive(true); //allow add profile button
            profileButtons[localContainer.players.Count].GetComponentInChildren<Text>().text = "Add Profile";

        }

        if (localContainer.players.Count == 0) //if no profiles, no name field
        {
            nameField.interactable = false;
        }
        else
        {
            nameField.interactable = true;
        }

        SaveManagerData();
    }

    /// <summary>
    /// Stores the new name and lets the refresh relabel the button and save the change.
    /// </summary>
    public void ChangeName(string changeName)
    {
        localContainer.players[playerIndex].SetName(changeName);

        UpdateProfileButtons();
    }

    /// <summary>
    /// Only stores the color index on the profile; this menu shows nothing for it.
    /// </summary>
    public void ChangeColor(int changeColor)
    {
        if (playerIndex < 0) //no profile selected
        {
            return;
        }
        localContainer.players[playerIndex].SetColor(changeColor);

        UpdateProfileButtons();
    }

    /// <summary>
    /// Only stores the shape index on the profile, like ChangeColor.
    /// </summary>
    public void ChangeShape(int changeShape)
    {
        if (playerIndex < 0) //no profile selected
        {
            return;
        }
        localContainer.players[playerIndex].SetShape(changeShape);

        UpdateProfileButtons();
    }

    /// <summary>
    /// After storing the class, the chain below shows the model for class 0, 1 or 2 and hides the
    /// other two. Any other value leaves the models as they were.
    /// </summary>
    public void ChangeClass(int changeClass)
    {
        if (playerIndex < 0) //no profile selected
        {
            return;
        }
        localContainer.players[playerIndex].SetPlayerClass(changeClass);

        if (localContainer.players[localContainer.currentIndex].GetPlayerClass() == 0)
        {
            CharacterModels[0].SetActive(true);
            CharacterModels[1].SetActive(false);
            CharacterModels[2].SetActive(false);
        }
        else if (localContainer.players[localContainer.currentIndex].GetPlayerClass() == 1)
        {
            CharacterModels[0].SetActive(false);
            CharacterModels[1].SetActive(true);
            CharacterModels[2].SetActive(false);
        }
        else if (localContainer.players[localContainer.currentIndex].GetPlayerClass() == 2)
        {
            CharacterModels[0].SetActive(false);
            CharacterModels[1].SetActive(false);
            CharacterModels[2].SetActive(true);
        }

        UpdateProfileButtons();
    }

    /// <summary>
    /// The current value is read from the displayed text, not from the profile. Only +1 and -1 do
    /// anything, and the value is kept within 0 to 10. Example: text "9" with +1 stores 10, and a
    /// second +1 changes nothing. After saving, the text is rewritten from the profile.
    /// </summary>
    public void ChangeConst(int changeConst)
    {
        if (playerIndex < 0) //no profile selected
        {
            return;
        }
        int tempNum = int.Parse(ConstText.text);
        if (changeConst == 1)
        {
            if (tempNum < 10)
            {
                tempNum = tempNum + 1;
                localContainer.players[playerIndex].SetCon(tempNum);
                UpdateProfileButtons();
                ConstText.text = localContainer.players[playerIndex].GetCon().ToString();
            }
        }
        else if (changeConst == -1)
        {
            if (tempNum > 0)
            {
                tempNum = tempNum - 1;
                localContainer.players[playerIndex].SetCon(tempNum);
                UpdateProfileButtons();
                ConstText.text = localContainer.players[playerIndex].GetCon().ToString();
            }
        }
    }

    /// <summary>
    /// Same pattern and 0 to 10 range as ChangeConst, applied to dexterity and DexText.
    /// </summary>
    public void ChangeDex(int changeDex)
    {
        if (playerIndex < 0) //no profile selected
        {
            return;
        }
        int tempNum = int.Parse(DexText.text);
        if (changeDex == 1)
        {
            if (tempNum < 10)
            {
                tempNum = tempNum + 1;
                localContainer.players[playerIndex].SetDex(tempNum);
                UpdateProfileButtons();
                DexText.text = localContainer.players[playerIndex].GetDex().ToString();
            }
        }
        else if (changeDex == -1)
        {
            if (tempNum > 0)
            {
                tempNum = tempNum - 1;
                localContainer.players[playerIndex].SetDex(tempNum);
                UpdateProfileButtons();
                DexText.text = localContainer.players[playerIndex].GetDex().ToString();
            }
        }
    }

    /// <summary>
    /// Same pattern and 0 to 10 range as ChangeConst, applied to strength and StrText.
    /// </summary>
    public void ChangeStr(int changeStr)
    {
        if (playerIndex < 0) //no profile selected
        {
            return;
        }
        int tempNum = int.Parse(StrText.text);
        if (changeStr == 1)
        {
            if (tempNum < 10)
            {
                tempNum = tempNum + 1;
                localContainer.players[playerIndex].SetStr(tempNum);
                UpdateProfileButtons();
                StrText.text = localContainer.players[playerIndex].GetStr().ToString();
            }
        }
        else if (changeStr == -1)
        {
            if (tempNum > 0)
            {
                tempNum = tempNum - 1;
                localContainer.players[playerIndex].SetStr(tempNum);
                UpdateProfileButtons();
                StrText.text = localContainer.players[playerIndex].GetStr().ToString();
            }
        }
    }

    public void PlayGame()
    {
        // Loads the scene at build index 1. The game scene finds the chosen profile through
        // GameManager's container and its currentIndex, both of which persist across the load.
        SceneManager.LoadScene(1);
    }

    public void ExitGame()
    {
        Application.Quit();
    }

    public void ChangeVolume(float newVolume)
    {
        // Sets the global listener volume, which scales all audio output.
        AudioListener.volume = newVolume;
    }

    /// <summary>
    /// Only opens the panel; the deletion itself happens in YesDelete.
    /// </summary>
    public void DeleteConfirmation()
    {
        deleteConfirmationState = DeleteConfirmationState.DeleteConfirmation;
        DeleteConfirmationPanel.SetActive(true);
    }
}
