/*
 * Drives a whole scene through typed actions and checks agent searches and walks from what each
 * "show" prints, except one test that runs the scene in this process to reach the agent object.
 * The shared Placed script puts a wall between an agent and its goal, and each test appends its
 * own actions. Route points are world coordinates, and Cell turns them into grid cells so they can
 * be looked up in the printed floor rows.
 */
using System.Linq;
using System.Text.RegularExpressions;
using AStarAlgorism;
using UnityEngine;
using Xunit;

/// <summary>
/// Agents search their routes over frames and walk them.
/// </summary>
public class AgentTests
{
    /// <summary>
    /// An obstacle dragged right of the centre, an agent at the centre (cell 5,5) and its goal
    /// dragged to cell (9,5), the agent right-clicked, the agent page shown.
    /// </summary>
    private static readonly string[] Placed =
    {
        "click create world", "dropdown 1", "click obstacle", "frames 1",
        "mouse 400 300", "press 0", "frames 1", "mouse 500 300", "frames 2", "release 0", "frames 2",
        "click agent", "frames 1",
        "mouse 400 300", "press 0", "frames 1", "mouse 600 300", "frames 2", "release 0", "frames 2",
        "mouse 400 300", "press 1", "frames 2", "dropdown 2", "frames 1",
    };

    /// <summary>
    /// Cells are two world units wide and the cast truncates: x = 19.0 gives 19 / 2 = 9.5, so cell
    /// 9.
    /// </summary>
    private static int Cell(float position)
    {
        return (int)(position / 2.0f);
    }

    [Fact]
    public void SearchRunsOverFramesAndDrawsTheRouteAroundWalls()
    {
        // Speed 1 spreads the first search over many frames, and the second run at speed 100 on
        // the same agent should need fewer frames.
        string output = Start.Run(Placed.Concat(new[] { "slider search speed 1", "click search", "frames 40", "show",
            "slider search speed 100", "click search", "frames 2", "show" }).ToArray());
        string[] shows = Start.Shows(output);

        // Row 5 has the agent at x 5, walls at 6 and 7 and the goal at 9, so the route has to
        // leave the row to get round them.
        string[] rows = Start.Rows(shows[0]);
        Assert.Equal(".....AWW.G", rows[5]);
        float[][] route = Start.Points(shows[0], "route ");
        Assert.Equal((5, 5), (Cell(route[0][0]), Cell(route[0][2])));
        Assert.Equal((9, 5), (Cell(route[route.Length - 1][0]), Cell(route[route.Length - 1][2])));
        // Rows is indexed first by grid y, which is a point's world z (index 2), then by x (index
        // 0).
        Assert.All(route, point => Assert.NotEqual('W', rows[Cell(point[2])][Cell(point[0])]));
        Assert.All(route, point => Assert.Equal(0.5f, point[1]));
        // There is one "frame : time [ms]" line per search frame, so more than one shows the
        // search did not finish in a single frame.
        MatchCollection times = Regex.Matches(shows[0], @"^\d+ : (\d+) \[ms\]$", RegexOptions.Multiline);
        Assert.True(times.Count > 1);
        // The text before the first "screen" line is what the frames logged, with one search-time
        // message per frame.
        Assert.Equal(times.Count, Regex.Matches(output.Split("screen\n")[0], "経路探査時間").Count);
        Assert.Contains("完了\n", shows[0]);
        // The shown total has to equal the sum of the per-frame times.
        Assert.Contains("\n" + times.Sum(time => long.Parse(time.Groups[1].Value)) + " [ms]", shows[0]);
        Assert.True(Regex.Matches(shows[1], @"^\d+ : \d+ \[ms\]$", RegexOptions.Multiline).Count < times.Count);
    }

    [Fact]
    public void GoalOnAnObstacleCannotBeReached()
    {
        // The obstacle and the goal are both dragged to screen x 600, so the goal ends up on a
        // walled cell, (9,5).
        string[] shows = Start.Shows(Start.Run(
            "click create world", "dropdown 1", "click obstacle", "frames 1",
            "mouse 400 300", "press 0", "frames 1", "mouse 600 300", "frames 2", "release 0", "frames 2",
            "click agent", "frames 1",
            "mouse 400 300", "press 0", "frames 1", "mouse 600 300", "frames 2", "release 0", "frames 2",
            "mouse 400 300", "press 1", "dropdown 2", "frames 1", "click search", "frames 100", "show"));

        Assert.Contains("失敗", shows[0]);
        Assert.DoesNotContain("route ", shows[0]);
    }

    [Fact]
    public void PauseStopsTheSearchAndResumeGoesOnFromThere()
    {
        // Runs in this process because it reads the agent's search state directly through
        // AStartManager.Instance, which is a static singleton.
        Engine.Load(Program.BuildScene());
        Program.Act("frames 1");
        foreach (string action in Placed.Concat(new[] { "click search", "frames 2" }))
        {
            Program.Act(action);
        }
        AStartAgent agent = AStartManager.Instance.Agents[0];

        // While paused, the frame count stays at the two frames already run and the status stays
        // Progress.
        agent.PauseSearch();
        Program.Act("frames 10");
        Assert.Equal(AStarRoute.SearchStatus.Progress, agent.SearchStatus);
        Assert.Equal(2, agent.FrameSearchTimeList.Count);

        // Resuming adds a frame time on the very next frame.
        agent.ResumeSearch();
        Program.Act("frames 1");
        Assert.Equal(3, agent.FrameSearchTimeList.Count);
        Program.Act("frames 40");
        Assert.Equal(AStarRoute.SearchStatus.Completed, agent.SearchStatus);
    }

    [Fact]
    public void AgentWalksItsRouteAndStopsOnTheGoalCell()
    {
        string[] shows = Start.Shows(Start.Run(Placed.Concat(new[] { "click search", "frames 40",
            "click move start", "frames 10", "show", "click move stop", "frames 30", "show",
            "click move start", "frames 300", "show" }).ToArray()));

        Assert.Contains("移動中", shows[0]);
        // Stopping freezes the agent, so the show taken 30 frames after the stop has the same
        // position as the one taken while moving.
        float[] stopped = Start.Points(shows[1], "Agent(Clone)")[0];
        Assert.Equal(Start.Points(shows[0], "Agent(Clone)")[0], stopped);
        // The x has to be strictly between the start x of 10 and the goal cell's x of about 19.
        Assert.InRange(stopped[0], 10.01f, 18.99f);
        Assert.Contains("停止中", shows[1]);
        float[] arrived = Start.Points(shows[2], "Agent(Clone)")[0];
        // 19 / 2 and 11 / 2 truncate to cell (9, 5), which is the goal cell.
        Assert.InRange(arrived[0], 18.8f, 19.2f);
        Assert.InRange(arrived[2], 10.8f, 11.2f);
    }

    [Fact]
    public void SearchBeforeAWorldIsIgnoredAndTheAgentGetsTheWorldLater()
    {
        // Searches first with no world and no agent, then with an agent placed before any world
        // exists, and last after the world is created.
        string output = Start.Run("dropdown 2", "frames 1", "click search", "frames 1",
            "dropdown 1", "click agent", "frames 1", "dropdown 2", "frames 1", "click search", "frames 1", "show",
            "dropdown 0", "frames 1", "click create world", "dropdown 2", "frames 1", "click search", "frames 2");

        Assert.DoesNotContain("NullReferenceException", output);
        Assert.Contains("page agent", Start.Shows(output)[0]);
        // The agent placed before the world got it when the world was created.
        Assert.Contains("探査終了 Completed", output);
    }
}
