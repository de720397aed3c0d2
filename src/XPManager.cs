/*
 * Tracks the active player's experience and level, keeps an XP bar and text labels in step with
 * them, and raises stats by class on each level-up. The persistent values live in the GameManager
 * container's player record at currentIndex. Start loads level, XP and XP threshold from that
 * record. ApplyXP adds XP, calls LevelUp when the threshold is reached, then writes the values
 * back and saves them. Update redraws the UI each frame and then re-reads currentXP from the
 * record, so between frames the record decides the XP shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class XPManager : MonoBehaviour
{
    //XP Variables
    [SerializeField]
    public float maxXP;
    [SerializeField]
    public float currentXP;
    [SerializeField]
    private GameObject XPBar;
    [SerializeField]
    private GameObject currentXPIndicator;
    [SerializeField]
    private GameObject maxXPIndicator;
    [SerializeField]
    private GameObject currentLevelIndicator;
    [SerializeField]
    private Vector3 scaleChange;

    //Level Variables
    [SerializeField]
    public float currentLevel;
    [SerializeField]
    public float maxLevel;

    //Stat Values in Levels
    [SerializeField]
    private int dexIncreaseValue;
    [SerializeField]
    private int strIncreaseValue;
    [SerializeField]
    private int conIncreaseValue;
    [SerializeField]
    private int maxStatValue;

    // Start is called before the first frame update
    void Start()
    {
        // These assignments replace any inspector values for maxLevel and maxStatValue on every
        // start.
        maxLevel = 5;
        maxStatValue = 15;
        LoadManagerData();
        // The bar's x scale is the fraction of the threshold reached: 30 XP of 100 gives 0.3.
        XPBar.gameObject.transform.localScale = new Vector3(currentXP / maxXP, 1, 1);


    }
    void Update()
    {
        currentXPIndicator.GetComponent<Text>().text = currentXP.ToString();
        maxXPIndicator.GetComponent<Text>().text = "/" + maxXP.ToString();
        // currentLevel is a float, so it is rounded to show a whole number.
        currentLevelIndicator.GetComponent<Text>().text = Mathf.Round(currentLevel).ToString();

        XPBar.gameObject.transform.localScale = new Vector3(currentXP / maxXP, 1, 1);

        // Runs after the labels are drawn, so a change to the record appears on screen one frame
        // later.
        currentXP = GameManager.gmInstance.myContainer.players[GameManager.gmInstance.myContainer.currentIndex].GetXP();
    }


    //Apply XP on a kill
    public void ApplyXP(float NewXP)
    {

        // Only objects tagged Player gain XP; on any other object the call does nothing.
        if (gameObject.tag == "Player")
        {
            // At maxLevel no XP is added, but the bar is still redrawn and the data saved.
            if (currentLevel < maxLevel)
            {
                currentXP += NewXP;
                // Any XP past the threshold is lost, because LevelUp resets it to 0. With 90 of
                // 100 and a gain of 30, the total reaches 120, the level rises by one, and XP
                // becomes 0. A single call gains at most one level.
                if (currentXP >= maxXP)
                {
                    LevelUp();
                }
            }

            scaleChange = new Vector3(currentXP / maxXP, 0, 0);
            XPBar.gameObject.transform.localScale = new Vector3(currentXP / maxXP, 1, 1);
            GameManager.gmInstance.myContainer.players[GameManager.gmInstance.myContainer.currentIndex].SetXP(currentXP);
            SaveManagerData();
        }

    }

    //Increment player level by one and dependent on class type, increase stat
    public void LevelUp()
    {
        currentLevel += 1;
        currentXP = 0;
        // The threshold grows 20% per level: 100, then 120, then 144.
        maxXP = maxXP * 1.2f;

        // Class 0 gets +2 strength, class 1 gets +2 dexterity and class 2 gets +2 constitution,
        // each with +1 to the other two stats. For any other class value, the increase fields keep
        // whatever values they already held.
        if (GameManager.gmInstance.myContainer.players[GameManager.gmInstance.myContainer.currentIndex].GetPlayerClass() == 0)
        {
            dexIncreaseValue = 1;
            strIncreaseValue = 2;
            conIncreaseValue = 1;
        }
        else if (GameManager.gmInstance.myContainer.players[GameManager.gmInstance.myContainer.currentIndex].GetPlayerClass() == 1)
        {
            dexIncreaseValue = 2;
            strIncreaseValue = 1;
            conIncreaseValue = 1;
        }
        else if (GameManager.gmInstance.myContainer.players[GameManager.gmInstance.myContainer.currentIndex].GetPlayerClass() == 2)
        {
            dexIncreaseValue = 1;
            strIncreaseValue = 1;
            conIncreaseValue = 2;
        }

        //Cap Dex stats
        if (GameManager.gmInstance.myContainer.players[GameManager.gmInstance.myContainer.currentIndex].GetDex() < maxStatValue)
        {
            // A stat only grows while it is below the cap and is then clamped to it. Dexterity 14
            // plus 2 gives 16, which is stored as 15.
            GameManager.gmInstance.myContainer.players[GameManager.gmInstance.myContainer.currentIndex].SetDex(GameManager.gmInstance.myContainer.players[GameManager.gmInstance.myContainer.currentIndex].GetDex() + dexIncreaseValue);
            if (GameManager.gmInstance.myContainer.players[GameManager.gmInstance.myContainer.currentIndex].GetDex() > maxStatValue)
            {
                GameManager.gmInstance.myContainer.players[GameManager.gmInstance.myContainer.currentIndex].SetDex(maxStatValue);
            }
        }
        //Cap Str Stats
        if (GameManager.gmInstance.myContainer.players[GameManager.gmInstance.myContainer.currentIndex].GetStr() < maxStatValue)
        {
            GameManager.gmInstance.myContainer.players[GameManager.gmInstance.myContainer.currentIndex].SetStr(GameManager.gmInstance.myContainer.players[GameManager.gmInstance.myContainer.currentIndex].GetStr() + strIncreaseValue);
            if (GameManager.gmInstance.myContainer.players[GameManager.gmInstance.myContainer.currentIndex].GetStr() > maxStatValue)
            {
                GameManager.gmInstance.myContainer.players[GameManager.gmInstance.myContainer.currentIndex].SetStr(maxStatValue);
            }
        }
        //Cap Con Stats
        if (GameManager.gmInstance.myContainer.players[GameManager.gmInstance.myContainer.currentIndex].GetCon() < maxStatValue)
        {
            GameManager.gmInstance.myContainer.players[GameManager.gmInstance.myContainer.currentIndex].SetCon(GameManager.gmInstance.myContainer.players[GameManager.gmInstance.myContainer.currentIndex].GetCon() + conIncreaseValue);
            if (GameManager.gmInstance.myContainer.players[GameManager.gmInstance.myContainer.currentIndex].GetCon() > maxStatValue)
            {
                GameManager.gmInstance.myContainer.players[GameManager.gmInstance.myContainer.currentIndex].SetCon(maxStatValue);
            }
        }
        // Called after all three stats are written, so PlayerController receives the final capped
        // values.
        GetComponent<PlayerController>().UpdateStats(true);
    }

    /// <summary>
    /// Copies level, XP and threshold from the current player's record into this component.
    /// </summary>
    public void LoadManagerData()
    {
        currentLevel = GameManager.gmInstance.myContainer.players[GameManager.gmInstance.myContainer.currentIndex].GetLevel();
        currentXP = GameManager.gmInstance.myContainer.players[GameManager.gmInstance.myContainer.currentIndex].GetXP();
        maxXP = GameManager.gmInstance.myContainer.players[GameManager.gmInstance.myContainer.currentIndex].GetMaxXP();
    }

    public void SaveManagerData()
    {
        // Writes the three values back before GameManager.SaveData persists them, so the save
        // includes this level-up or XP gain.
        GameManager.gmInstance.myContainer.players[GameManager.gmInstance.myContainer.currentIndex].SetLevel(currentLevel);
        GameManager.gmInstance.myContainer.players[GameManager.gmInstance.myContainer.currentIndex].SetXP(currentXP);
        GameManager.gmInstance.myContainer.players[GameManager.gmInstance.myContainer.currentIndex].SetMaxXP(maxXP);

        GameManager.gmInstance.SaveData();
    }
}
