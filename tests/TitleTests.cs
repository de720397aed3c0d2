/*
 * Drives the title menu through text commands and the GameManager API. The tests check that
 * profiles persist to the save file and that slot clicks, renaming, class, stats, color, shape and
 * deletion are saved at once. They also check that Play, Delete and the name field work only while
 * a profile is selected. Several tests build a second Game in the same directory to see what a
 * fresh start reads back.
 */
using UnityEngine;
using Xunit;

public class TitleTests : GameTest
{
    [Fact]
    public void ProfilesLoadFromTheSaveFileWrittenEmptyWhenMissing()
    {
        new Game();
        // With no save file, starting writes one that holds no profiles.
        Assert.Empty(Saved().players);

        GameManager manager = GameManager.gmInstance;
        manager.myContainer.AddProfile();
        manager.myContainer.AddProfile();
        manager.myContainer.players[1].SetStr(4);
        manager.myContainer.players[1].playerLocation = new Vector3(1, 2, 3);
        manager.myContainer.currentIndex = 1;
        manager.SaveData();
        // Emptying the container first shows that LoadData refills it from the file.
        manager.myContainer = new SaveContainer();
        manager.LoadData();

        Assert.Equal(new[] { "Profile1", "Profile2" }, manager.myContainer.players.ConvertAll(p => p.GetName()));
        Assert.Equal(4, manager.myContainer.players[1].GetStr());
        Assert.Equal(3, manager.myContainer.players[1].playerLocation.z);
        // Stats, location and the selected index all make the round trip through the XML.
        Assert.Equal(1, manager.myContainer.currentIndex);
    }

    [Fact]
    public void AddProfileSlotsAddSavedProfilesUpToThree()
    {
        Game game = new Game();
        string screen = game.Command("profile 0");
        // Clicking the Add Profile slot creates and saves Profile1, and the next slot then offers
        // Add Profile.
        Assert.Contains("Slot0 Label: Profile1\nSlot1 Label: Add Profile", screen);
        Assert.Equal("Profile1", Saved().players[0].GetName());

        game.Command("profile 1");
        screen = game.Command("profile 2");
        Assert.DoesNotContain("Add Profile", screen);
        // With three profiles there is no Add slot and no fourth slot to click.
        Assert.StartsWith("Slot3 can't be clicked", game.Command("profile 3"));
        Assert.Equal(3, Saved().players.Count);
    }

    [Fact]
    public void SelectingAProfileShowsItAndEnablesPlayAndDelete()
    {
        Game game = new Game();
        game.Command("profile 0");
        game.Command("class 1");
        game.Command("str +");
        game.Command("profile 1");

        game = new Game();
        // A fresh start lists both saved profiles plus one Add slot, but nothing is selected, so
        // Play and Delete stay unclickable.
        Assert.Contains("Clickable: Slot0, Slot1, Slot2, Exit", game.Screen());
        string screen = game.Command("profile 0");
        Assert.Contains("Name field: \"Profile1\"\nClass: 1", screen);
        // At the title the model is shown by its class name, without the (Clone) seen in play.
        Assert.Contains("Con: 0\nStr: 1\nDex: 0\nShown: Rogue\nClickable: Slot0, Slot1, Slot2, Play, Delete, Exit", screen);
    }

    [Fact]
    public void RenamingSavesAndTheButtonFollowsButNeedsAProfile()
    {
        Game game = new Game();
        Assert.Contains("Name field: \"\" (locked)", game.Screen());
        Assert.StartsWith("The name field is locked.", game.Command("name Nobody"));

        game.Command("profile 0");
        // Renaming updates the slot label and the save file together.
        Assert.Contains("Slot0 Label: Hero", game.Command("name Hero"));
        Assert.Equal("Hero", Saved().players[0].GetName());

        game = new Game();
        // A fresh start has no selection, so the field is locked again.
        Assert.StartsWith("The name field is locked.", game.Command("name Nobody"));
    }

    [Fact]
    public void ChangingClassShowsItsModelAndSaves()
    {
        Game game = new Game();
        game.Command("profile 0");
        Assert.Contains("Shown: Wizard\n", game.Command("class 2"));
        Assert.Equal(2, Saved().players[0].GetPlayerClass());
        Assert.Contains("Shown: Rogue\n", game.Command("class 1"));
    }

    [Fact]
    public void StatsMoveByOneWithinZeroToTenAndSave()
    {
        Game game = new Game();
        game.Command("profile 0");
        Assert.Contains("Dex: 0", game.Command("dex -"));
        game.Command("con +");
        for (int i = 0; i < 11; i++)
        {
            game.Command("str +");
        }
        // The twelfth press leaves Str at 10, the upper bound.
        Assert.Contains("Con: 1\nStr: 10\nDex: 0", game.Command("str +"));
        Assert.Contains("Str: 9", game.Command("str -"));
        Profile saved = Saved().players[0];
        Assert.Equal((1, 9, 0), (saved.GetCon(), saved.GetStr(), saved.GetDex()));
    }

    [Fact]
    public void ColorAndShapeAreSavedAtOnce()
    {
        Game game = new Game();
        game.Command("profile 0");
        game.Command("color 3");
        // Each pick is in the file without any further action.
        Assert.Equal(3, Saved().players[0].GetColor());
        game.Command("shape 2");
        Assert.Equal(2, Saved().players[0].GetShape());
    }

    [Fact]
    public void DeleteAsksFirstThenYesRemovesAndNoKeeps()
    {
        Game game = new Game();
        game.Command("profile 0");
        game.Command("profile 1");
        game.Command("profile 0");
        // Yes is clickable only inside the delete confirmation.
        Assert.StartsWith("Yes can't be clicked", game.Command("yes"));
        Assert.Contains("Shown: Delete Confirmation", game.Command("delete"));
        // No closes the confirmation and shows the selected Warrior again.
        Assert.Contains("Shown: Warrior\n", game.Command("no"));
        Assert.Equal(2, Saved().players.Count);

        game.Command("delete");
        string screen = game.Command("yes");
        Assert.Equal("Profile2", Assert.Single(Saved().players).GetName());
        // The remaining profile moves up to slot 0.
        Assert.Contains("Slot0 Label: Profile2\nSlot1 Label: Add Profile", screen);
        // Nothing is selected after a delete, so no model is shown and Play and Delete are gone.
        Assert.Contains("Shown: \nClickable: Slot0, Slot1, Exit", screen);

        // With no profile selected after deleting the last one, edits change no profile.
        game.Command("profile 1");
        // Slot 1 was Add Profile, so the click above created a profile; deleting it leaves only
        // Profile2 and no selection.
        game.Command("delete");
        game.Command("yes");
        Assert.DoesNotContain("Exception", game.Command("class 2"));
        game.Command("con +");
        Assert.StartsWith("The name field is locked.", game.Command("name Ghost"));
        Profile kept = Assert.Single(Saved().players);
        // Class 2 and Con + were ignored, so Profile2 still has class 0 and Con 0.
        Assert.Equal(("Profile2", 0, 0), (kept.GetName(), kept.GetPlayerClass(), kept.GetCon()));
    }

    [Fact]
    public void TheVolumeControlSetsTheGlobalVolume()
    {
        Assert.EndsWith("Volume: 0.25", new Game().Command("volume 0.25"));
        // The label ends with the value, and AudioListener.volume takes it.
        Assert.Equal(0.25f, AudioListener.volume);
    }

    [Fact]
    public void PlayNeedsASelectedProfileAndExitQuits()
    {
        Game game = new Game();
        game.Command("profile 0");
        game = new Game();
        // The selection is not restored on a fresh start, so Play stays locked until a profile is
        // picked.
        Assert.StartsWith("Play can't be clicked", game.Command("play"));
        game.Command("profile 0");
        Assert.StartsWith("-- Play --", game.Command("play"));

        game = new Game();
        Assert.Equal("The game has quit.", game.Command("exit"));
        Assert.True(game.quit);
    }
}
