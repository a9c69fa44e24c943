/*
 * Checks that a first start connects and shows the starting page with no loading popup left.
 */
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstStartConnectsAndShowsTheStartingPage()
    {
        using var game = new Game();
        game.Player.WaitForShown("UILogin(Clone)/objPageStarting");
        Assert.DoesNotContain(game.Player.Show(), l => l.EndsWith("objPopupLoading"));
    }
}
