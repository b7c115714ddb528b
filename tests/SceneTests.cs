/*
 * Runs the program as a user would, typing clicks, slider moves, mouse drags and frame steps, then
 * checks the printed floor, object positions and panels. The default world is 10 by 10 cells of
 * two world units each, so world (10, 10) is cell (5,5), and the screen centre (400, 300) looks at
 * it. Letters in the floor rows mark agents (A), goals (G) and walls (W). A G is shown where an
 * agent and its goal share a cell.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The scene's jobs, typed into the start as a user would.
/// </summary>
public class SceneTests
{
    [Fact]
    public void CreateWorldRebuildsTheFloorAndFramesTheCamera()
    {
        // A second create world with a smaller size has to replace the first floor, not add to it.
        string[] shows = Start.Shows(Start.Run(
            "slider world size 6", "click create world", "frames 1", "show",
            "slider world size 4", "click create world", "frames 1", "show"));

        Assert.Contains("floor 6x6 (36 tiles)", shows[0]);
        Assert.Equal(Enumerable.Repeat("......", 6), Start.Rows(shows[0]));
        // The camera sits over the floor's centre: 6 cells of 2 units span 12, so the centre is at
        // 6.00.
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
        // A second click adds a second agent and goal pair rather than moving the first pair.
        Assert.Equal(2, Regex.Matches(shows[1], @"^Agent\(Clone\)", RegexOptions.Multiline).Count);
        Assert.Equal(2, Regex.Matches(shows[1], @"^Goal\(Clone\)", RegexOptions.Multiline).Count);
    }

    [Fact]
    public void DropdownShowsOnePageAtATime()
    {
        // The click on the agent button comes while the agent page is up, so it is refused. Index
        // 5 is not a page and prints an error.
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

    [Fact]
    public void LeftDragMovesTheGoalWithTheCursor()
    {
        string[] shows = Start.Shows(Start.Run(
            "click create world", "dropdown 1", "click agent", "frames 1",
            "mouse 400 300", "press 0", "frames 1", "mouse 500 400", "frames 2", "show", "release 0", "frames 2", "show",
            "press 0", "frames 1", "mouse 300 200", "frames 2", "release 0", "frames 2", "show"));

        // Screen point (500, 400) maps onto the floor plane at height 0.01, a little past world 14
        // on x and z, which is inside cell 7.
        Assert.Matches(@"cursor world \(14\.\d+, 0\.01, 14\.\d+\) screen \(500, 400\)", shows[0]);
        // The goal follows the drag to cell (7,7) while the agent stays at (5,5).
        Assert.Equal(".......G..", Start.Rows(shows[1])[7]);
        Assert.Equal(".....A....", Start.Rows(shows[1])[5]);
        // The second press needs no mouse move, because the cursor is still on the goal at (500,
        // 400).
        Assert.Equal("..G.......", Start.Rows(shows[2])[2]);
        Assert.Equal("..........", Start.Rows(shows[2])[7]);
    }

    [Fact]
    public void ObstacleWallsTheCellsUnderIt()
    {
        string[] shows = Start.Shows(Start.Run(
            "click create world", "dropdown 1", "click obstacle", "frames 2", "show",
            "mouse 400 300", "press 0", "frames 1", "mouse 600 300", "frames 2", "release 0", "frames 2", "show"));

        // A new obstacle covers the four centre cells, with x and y each 4 or 5. Dragging it 200
        // pixels moves it four cells, to x 8 and 9.
        Assert.Equal("....WW....", Start.Rows(shows[0])[4]);
        Assert.Equal("....WW....", Start.Rows(shows[0])[5]);
        Assert.Equal("........WW", Start.Rows(shows[1])[4]);
        Assert.Equal("........WW", Start.Rows(shows[1])[5]);
        Assert.Equal("..........", Start.Rows(shows[1])[3]);
    }

    [Fact]
    public void RightClickOnAnAgentShowsItsInfoPanel()
    {
        // The goal is moved off the agent first, so the right-click at (400, 300) finds only the
        // agent there.
        string[] shows = Start.Shows(Start.Run(
            "click create world", "dropdown 1", "click agent", "frames 1",
            "mouse 400 300", "press 0", "frames 1", "mouse 500 400", "frames 2", "release 0", "frames 2",
            "mouse 400 300", "press 1", "frames 2", "show",
            "press 0", "frames 1", "mouse 300 250", "frames 2", "release 0", "frames 2", "show",
            "mouse 500 400", "press 1", "frames 2", "show"));

        Assert.Contains("Agent(Clone) world (10.00, 0.50, 10.00) screen (400, 300) label (400, 300)", shows[0]);
        Assert.Contains("info panel at (400, 300)\n停止中", shows[0]);
        // The left drag from (400, 300) moves the agent, and its label and info panel follow it to
        // (300, 250).
        Assert.Matches(@"Agent\(Clone\) world .* screen \(300, 250\) label \(300, 250\)", shows[1]);
        Assert.Contains("info panel at (300, 250)", shows[1]);
        // A right-click on the goal at (500, 400) leaves no info panel shown.
        Assert.DoesNotContain("info panel", shows[2]);
    }
}
