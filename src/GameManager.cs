/*
 * Keeps one persistent GameManager whose SaveContainer holds all profiles and is shared across
 * scenes. The first instance loads the XML save in Awake and survives scene loads; later copies
 * destroy themselves. LoadData and SaveData move the whole container between memory and the XML
 * file.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.IO;

public class GameManager : MonoBehaviour
{
    public static GameManager gmInstance;

    public string playerName;

    [SerializeField] public SaveContainer myContainer;

    private void Awake()
    {
        if(!Directory.Exists("SaveFiles"))
        {
            Directory.CreateDirectory("SaveFiles");
        }
        // Loading happens before gmInstance is set, so the container is filled by the time other
        // scripts can reach the instance.
        if (gmInstance == null) //if there is no gameManager 
        {
            LoadData();

            gmInstance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else if (gmInstance != this) //if there is already a gameManager
        {
            Destroy(this.gameObject); //destroy this object so only one gamemanager is created
        }
    }
    public void LoadData()
    {
        // When no file exists, the current container is written out instead, which creates the
        // file for later loads.
        if (File.Exists("SaveFiles/Profiles.xml"))
        {
            Stream myStream = File.Open("SaveFiles/Profiles.xml", FileMode.Open);

            XmlSerializer mySerializer = new XmlSerializer(typeof(SaveContainer));
            myContainer = mySerializer.Deserialize(myStream) as SaveContainer;

            myStream.Close();
        }
        else
        {
            SaveData();
        }
    }

    public void SaveData()
    {
        // FileMode.Create overwrites any existing file, so each save replaces the whole file.
        Stream myStream = File.Open("SaveFiles/Profiles.xml", FileMode.Create);

        XmlSerializer mySerializer = new XmlSerializer(typeof(SaveContainer));
        mySerializer.Serialize(myStream, myContainer);

        myStream.Close();
        
    }
}
