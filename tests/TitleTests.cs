using UnityEngine;
using Xunit;

public class TitleTests : GameTest
{
    [Fact]
    public void T1_ProfilesLoadFromTheSaveFileWrittenEmptyWhenMissing()
    {
        new Game();
        Assert.Empty(Saved().players);

        GameManager manager = GameManager.gmInstance;
        manager.myContainer.AddProfile();
        manager.myContainer.AddProfile();
        manager.myContainer.players[1].SetStr(4);
        manager.myContainer.players[1].playerLocation = new Vector3(1, 2, 3);
        manager.myContainer.currentIndex = 1;
        manager.SaveData();
        manager.myContainer = new SaveContainer();
        manager.LoadData();

        Assert.Equal(new[] { "Profile1", "Profile2" }, manager.myContainer.players.ConvertAll(p => p.GetName()));
        Assert.Equal(4, manager.myContainer.players[1].GetStr());
        Assert.Equal(3, manager.myContainer.players[1].playerLocation.z);
        Assert.Equal(1, manager.myContainer.currentIndex);
    }
}
