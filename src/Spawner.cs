/*
 * In the game scene, shows the active profile. Start places that profile's class model under this
 * object and sets the class name text. LoadManagerData copies the name and stats into the UI text,
 * and Update repeats it every frame so later changes to the profile are shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class Spawner : MonoBehaviour
{
    public GameObject[] CharacterModels;
    public Text ConstText;
    public Text StrText;
    public Text DexText;
    public Text ClassText;

    public Text characterName;
    

    // Start is called before the first frame update
    void Start()
    {
        LoadManagerData();
        // The class index selects the prefab, and the new instance is parented to this object's
        // transform.
        Instantiate(CharacterModels[GameManager.gmInstance.myContainer.players[GameManager.gmInstance.myContainer.currentIndex].GetPlayerClass()], transform);

        // Index 0, 1 and 2 map to "Warrior", "Rogue" and "Wizard". Any other value leaves
        // ClassText unchanged.
        if (GameManager.gmInstance.myContainer.players[GameManager.gmInstance.myContainer.currentIndex].GetPlayerClass() == 0)
        {
            ClassText.text = "Warrior";
        }
        else if(GameManager.gmInstance.myContainer.players[GameManager.gmInstance.myContainer.currentIndex].GetPlayerClass() == 1)
        {
            ClassText.text = "Rogue";
        }
        else if (GameManager.gmInstance.myContainer.players[GameManager.gmInstance.myContainer.currentIndex].GetPlayerClass() == 2)
        {
            ClassText.text = "Wizard";
        }

      }

    // Update is called once per frame
    void Update()
    {
        LoadManagerData();
    }

    public void LoadManagerData()
    {   
        characterName.text = GameManager.gmInstance.myContainer.players[GameManager.gmInstance.myContainer.currentIndex].GetName();

        ConstText.text = GameManager.gmInstance.myContainer.players[GameManager.gmInstance.myContainer.currentIndex].GetCon().ToString();
        StrText.text = GameManager.gmInstance.myContainer.players[GameManager.gmInstance.myContainer.currentIndex].GetStr().ToString();
        DexText.text = GameManager.gmInstance.myContainer.players[GameManager.gmInstance.myContainer.currentIndex].GetDex().ToString();
    }

}
