using Xunit;

public class RuleTests
{
    [Fact]
    public void ReactionGrades()
    {
        Play.Start();
        Assert.Equal("SUPER FAST\n0.100", Play.Game.AddTextToTime(0.1f, false));
        Assert.Equal("INCREDIBLE\n0.200", Play.Game.AddTextToTime(0.2f, false));
        Assert.Equal("<size=36>GREAT</size>\n0.250", Play.Game.AddTextToTime(0.25f, true));
        Assert.Equal("GOOD\n0.500", Play.Game.AddTextToTime(0.5f, false));
        Assert.Equal("<size=36>O.K.</size>\n0.600", Play.Game.AddTextToTime(0.6f, true));
    }
}
