/*
 * Holds the list of profiles and the index of the active one; GameManager serializes this whole
 * object as the save file.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]

public class SaveContainer
{
    public List<Profile> players;
    public int currentIndex;

    public SaveContainer()
    {
        players = new List<Profile>();
    }

    public void AddProfile()
    {
        // Names the new profile from the count. Example: with two profiles it is "Profile3". Other
        // values match the defaults.
        players.Add(new Profile("Profile" + (players.Count + 1), 0, 0, 0, 0, 0, 0, 0, Vector3.zero, 100, 100, 0, 2000.0f, 1 ));
    }

    public void RemoveProfile(int index)
    {
        players.RemoveAt(index);
    }
}
