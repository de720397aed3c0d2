/*
 * Gives every test a fresh temporary working directory, so relative paths such as
 * SaveFiles/Profiles.xml start empty. The directory is restored and deleted on disposal, and Saved
 * deserializes that file to check what the game persisted.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game in a new, empty working directory.
public abstract class GameTest : IDisposable
{
    readonly string home = Directory.GetCurrentDirectory();
    readonly string folder = Directory.CreateTempSubdirectory().FullName;

    protected GameTest()
    {
        // The current directory is process-wide, which is why the assembly turns off parallel
        // tests.
        Directory.SetCurrentDirectory(folder);
    }

    public void Dispose()
    {
        Directory.SetCurrentDirectory(home);
        Directory.Delete(folder, true);
    }

    // What SaveFiles/Profiles.xml holds now.
    protected static SaveContainer Saved()
    {
        using (Stream file = File.OpenRead("SaveFiles/Profiles.xml"))
        {
            return (SaveContainer)new XmlSerializer(typeof(SaveContainer)).Deserialize(file);
        }
    }
}
