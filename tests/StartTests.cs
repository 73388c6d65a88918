// The start-up and the player: settings from the settings stub.
using System.Linq;
using Xunit;

public class StartTests
{
    [Fact]
    public void MenuOpensAfterLoadingAndTheSettingsFileAdDelayIsApplied()
    {
        // The stub sets ad_delay to 42, which the log must report once loading ends.
        Game game = new Game(settingsFile: Game.settingsFile("{\"newest_version\":\"1.0\",\"newest_version_lore\":\"\",\"ad_delay\":42,\"vungle\":0,\"ads\":[]}"));
        game.run("wait 1.5");
        // At 1.5 seconds loading still runs and no tab is active; by 3.5 seconds the menu is
        // shown.
        Assert.Equal(-1, TabManager.getInstance().getActiveTab());
        game.run("wait 2");
        Assert.Equal(TabManager.MENU, TabManager.getInstance().getActiveTab());
        Assert.True(game.saw("Setting new adDelay: 42"));
        Assert.True(game.saw("Welcome, Player One!"));
        Assert.True(game.saw("USD: 1.1745"));
        // The whole log is the failure message, so any exception text is visible.
        Assert.False(game.saw("Exception"), string.Join("\n", game.log));
        Assert.Equal("tab: Menu", game.show().First());
    }
}
