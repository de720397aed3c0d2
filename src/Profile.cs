/*
 * Holds one player profile in the form that XmlSerializer writes to the save file. It stores the
 * name, appearance indexes, class, three stats, position, health, XP and level, and each has a
 * getter and setter. The parameterless constructor fills in new-profile defaults. The full
 * constructor sets every field and is what SaveContainer.AddProfile uses.
 */
using UnityEngine;

/// <summary>
/// XmlSerializer only writes public fields and properties, and it needs the parameterless
/// constructor to rebuild profiles when loading.
/// </summary>
[System.Serializable]

public class Profile
{
    /// <summary>
    /// The member order matches the class index values 0, 1 and 2 used by the menus and Spawner.
    /// </summary>
    public enum PlayerClass
    {
        Warrior,Rogue,Wizard
    }

    public string name;
    public int colorIndex;
    public int shapeIndex;
    public int score;

    /// <summary>
    /// Used as an index into the character model arrays, so it needs to stay within 0 to 2.
    /// </summary>
    public int playerClassIndex;
    /// <summary>
    /// The menu keeps these three stats within 0 to 10, and PlayerController turns each into a 1.0
    /// to 2.0 multiplier.
    /// </summary>
    public int constitution;
    public int strength;
    public int dexterity;

    public Vector3 playerLocation;

    /// <summary>
    /// The current and max health are read and written every frame during play, and ApplyDamage
    /// saves them.
    /// </summary>
    public float currentPlayerHealth;
    public float maxPlayerHealth;

    public float currentPlayerXP;
    public float maxPlayerXP;
    /// <summary>
    /// The level is stored as a float.
    /// </summary>
    public float currentLevel;

    //constructor with default variables
    public Profile()
    {
        // Defaults: 100 health out of 100, 0 XP of 2000, level 1, all stats and indexes at 0.
        name = "New Profile";
        colorIndex = 0;
        shapeIndex = 0;
        score = 0;
        playerClassIndex = 0;
        constitution = 0;
        strength = 0;
        dexterity = 0;

        playerLocation = Vector3.zero;

        currentPlayerHealth = 100.0f;
        maxPlayerHealth = 100.0f;

        currentPlayerXP = 0.0f;
        maxPlayerXP = 2000.0f;
        currentLevel = 1f;
    }

    //constructor for data on current profile
    public Profile(string changeName, int changeColor, int changeShape, int changeScore, int changePlayerClass, int changeConst, int changeStr, int changeDex, Vector3 changePlayerLocation, float changePlayerHealth, float changeMaxHealth, float changePlayerXP, float changeMaxXP, float newLevel)
    {
        // Copies every argument into the matching field without checking any of them.
        name = changeName;
        colorIndex = changeColor;
        shapeIndex = changeShape;
        score = changeScore;
        playerClassIndex = changePlayerClass;
        constitution = changeConst;
        strength = changeStr;
        dexterity = changeDex;

        playerLocation = changePlayerLocation;

        currentPlayerHealth = changePlayerHealth;
        maxPlayerHealth = changeMaxHealth;

        currentPlayerXP = changePlayerXP;
        maxPlayerXP = changeMaxXP;
        currentLevel = newLevel;
    }

    /// <summary>
    /// The getters and setters below read and write the matching public field directly.
    /// </summary>
    public string GetName()
    {
        return name;
    }

    public void SetName(string changeName)
    {
        name = changeName;
    }

    public int GetColor()
    {
        return colorIndex;
    }

    public void SetColor(int changeColor)
    {
        colorIndex = changeColor;
    }

    public int GetShape()
    {
        return shapeIndex;
    }

    public void SetShape(int changeShape)
    {
        shapeIndex = changeShape;
    }

    public int GetScore()
    {
        return score;
    }

    public void SetScore(int value)
    {
        score = value;
    }

    public int GetPlayerClass()
    {
        return playerClassIndex;
    }

    public void SetPlayerClass(int changePlayerClass)
    {
        playerClassIndex = changePlayerClass;
    }

    public int GetCon()
    {
        return constitution;
    }

    public void SetCon(int changeConst)
    {
        constitution = changeConst;
    }
    public int GetStr()
    {
        return strength;
    }

    public void SetStr(int changeStr)
    {
        strength = changeStr;
    }
    public int GetDex()
    {
        return dexterity;
    }

    public void SetDex(int changeDex)
    {
        dexterity = changeDex;
    }

    public float GetHealth()
    {
        return currentPlayerHealth;
    }

    public void SetHealth(float changePlayerHealth)
    {
        currentPlayerHealth = changePlayerHealth;
    }

    public float GetMaxHealth()
    {
        return maxPlayerHealth;
    }

    public void SetMaxHealth(float changeMaxHealth)
    {
        maxPlayerHealth = changeMaxHealth;
    }

    public float GetXP()
    {
        return currentPlayerXP;
    }

    public void SetXP(float changePlayerXP)
    {
        currentPlayerXP = changePlayerXP;
    }

    public float GetMaxXP()
    {
        return maxPlayerXP;
    }

    public void SetMaxXP(float changeMaxXP)
    {
        maxPlayerXP = changeMaxXP;
    }

    public float GetLevel()
    {
        return currentLevel;
    }

    public void SetLevel(float changeLevel)
    {
        currentLevel = changeLevel;
    }
}
