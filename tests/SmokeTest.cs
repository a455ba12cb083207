using Xunit;

public class SmokeTest
{
    [Fact]
    public void ReachesTheFirstTurn()
    {
        Play.ToBattle();
        Assert.True(Play.Button("End turn"));
        Assert.Equal(1, Play.Game.TurnNumber);
    }
}
