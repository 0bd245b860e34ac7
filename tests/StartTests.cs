/*
 * Runs a script that shows the scene and inspects Player, then checks that the Village loaded, the
 * hero's name and max HP, both managers exist and nothing threw.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void VillageLoadsWithItsManagersAwake()
    {
        string output = Play.Run("show\ninspect Player\n");

        Assert.Contains("scene: Village", output);
        Assert.Contains("\"unitName\":\"Hero\"", output);
        Assert.Contains("\"maxHP\":60", output);
        Assert.NotNull(BattleHandler.Instance);
        Assert.NotNull(QuestManager.Instance.GetQuestMap());
        Assert.Empty(Host.Exceptions);
    }
}
