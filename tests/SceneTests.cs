using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The scene jobs of ../shared/JOBS.md, typed into the start as a user would.
/// </summary>
public class SceneTests
{
    [Fact]
    public void CreateWorldRebuildsTheFloorAndFramesTheCamera()
    {
        string[] shows = Start.Shows(Start.Run(
            "slider world size 6", "click create world", "frames 1", "show",
            "slider world size 4", "click create world", "frames 1", "show"));

        Assert.Contains("floor 6x6 (36 tiles)", shows[0]);
        Assert.Equal(Enumerable.Repeat("......", 6), Start.Rows(shows[0]));
        Assert.Matches(@"camera \(6\.00, [0-9.]+, 6\.00\)", shows[0]);
        Assert.Contains("floor 4x4 (16 tiles)", shows[1]);
        Assert.Matches(@"camera \(4\.00, [0-9.]+, 4\.00\)", shows[1]);
    }

    [Fact]
    public void AgentAppearsWithItsGoalAtTheGridCentre()
    {
        string[] shows = Start.Shows(Start.Run(
            "click create world", "dropdown 1", "click agent", "frames 1", "show", "click agent", "frames 1", "show"));

        Assert.Contains("Agent(Clone) world (10.00, 0.50, 10.00)", shows[0]);
        Assert.Contains("Goal(Clone) world (10.00, 0.50, 10.00)", shows[0]);
        Assert.Equal(".....G....", Start.Rows(shows[0])[5]);
        Assert.Equal("..........", Start.Rows(shows[0])[4]);
        Assert.Equal(2, Regex.Matches(shows[1], @"^Agent\(Clone\)", RegexOptions.Multiline).Count);
        Assert.Equal(2, Regex.Matches(shows[1], @"^Goal\(Clone\)", RegexOptions.Multiline).Count);
    }

    [Fact]
    public void DropdownShowsOnePageAtATime()
    {
        string output = Start.Run("show", "dropdown 2", "frames 1", "show", "click agent", "dropdown 5");
        string[] shows = Start.Shows(output);

        Assert.Contains("page world", shows[0]);
        Assert.DoesNotContain("page create", shows[0]);
        Assert.Contains("page agent", shows[1]);
        Assert.DoesNotContain("page world", shows[1]);
        Assert.Contains("slider search speed: 1", shows[1]);
        Assert.Contains("refused: no button \"agent\" on screen", output);
        Assert.Contains("Error: [Dropdown]登録外コンテンツが指定されました 5", output);
    }
}
