using UnityEngine;
using Xunit;

public class ProgressTests : GameTest
{
    [Fact]
    public void LevelExitStoresProgressAndCurrentLevel()
    {
        PlayerProgress.SetProgress(ProgressConverter.ConvertForStorage(2.1f), false);
        PlayerProgress.SetProgress(ProgressConverter.ConvertForStorage(1.2f));

        Assert.Equal(21, PlayerProgress.GetProgress());
        Assert.Equal(1.2f, ProgressConverter.ConvertForUse(PlayerProgress.GetCurrentLevel()), 3);
        Assert.True(PlayerProgress.IsLevelUnlocked(21));
        Assert.False(PlayerProgress.IsLevelUnlocked(22));
        PlayerProgress.Clear();
        Assert.False(PlayerProgress.HasProgress());
    }
}
