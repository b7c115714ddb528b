/*
 * Tests the route search on its own, with no scene. A helper builds a grid world, sets the start
 * and end, and calls SearchStep until the status passes Progress. Expected routes are compared as
 * "(x,y)" lists, which also pins down that diagonal steps are allowed and that both ends are part
 * of the route.
 */
using System.Collections.Generic;
using System.Linq;
using AStarAlgorism;
using Xunit;

/// <summary>
/// The route library: AStarRoute over an AStartWorld built as AStartManager.CreateWorld builds it.
/// </summary>
public class RouteTests
{
    /// <summary>
    /// Nodes go in row by row, with y outer and x inner, so cell (x, y) is at index y * lengthX +
    /// x. Walls get weight float.MaxValue and every other cell gets 0.
    /// </summary>
    private static AStartWorld CreateWorld(int lengthX, int lengthY, params (int x, int y)[] walls)
    {
        List<Node> nodes = new List<Node>();
        for (int y = 0; y < lengthY; ++y)
        {
            for (int x = 0; x < lengthX; ++x)
            {
                nodes.Add(new Node(x, y, walls.Contains((x, y)) ? float.MaxValue : 0.0f));
            }
        }
        return new AStartWorld(nodes, lengthX, lengthY);
    }

    private static AStarRoute Search(AStartWorld world, int startX, int startY, int endX, int endY)
    {
        AStarRoute route = new AStarRoute(world);
        // Both setters must accept their cells, or the search would not start.
        Assert.True(route.SetStartPos(startX, startY));
        Assert.True(route.SetEndPos(endX, endY));
        RunToEnd(route);
        return route;
    }

    private static void RunToEnd(AStarRoute route)
    {
        // Statuses up to Progress count as unfinished. The 1000-step cap keeps a search that never
        // ends from hanging the test, and each step has to report success.
        for (int i = 0; i < 1000 && route.Status <= AStarRoute.SearchStatus.Progress; ++i)
        {
            Assert.True(route.SearchStep());
        }
    }

    private static string Cells(Node[] route)
    {
        return string.Join(" ", route.Select(node => node.Pos.ToString()));
    }

    [Fact]
    public void OpenGridRouteIsTheDiagonal()
    {
        AStarRoute route = Search(CreateWorld(5, 5), 0, 0, 3, 3);

        Assert.Equal(AStarRoute.SearchStatus.Completed, route.Status);
        Assert.Equal("(0,0) (1,1) (2,2) (3,3)", Cells(route.Route));
    }

    [Fact]
    public void WallLineIsPassedThroughItsGap()
    {
        (int, int)[] walls = { (2, 0), (2, 1), (2, 2), (2, 3) };
        // The wall column at x = 2 covers y 0 to 3, which leaves (2,4) as the only way across.
        AStarRoute route = Search(CreateWorld(5, 5, walls), 0, 0, 4, 0);

        Assert.Equal(AStarRoute.SearchStatus.Completed, route.Status);
        Node[] cells = route.Route;
        Assert.True(cells[0].Pos.IsEqual(0, 0) && cells[cells.Length - 1].Pos.IsEqual(4, 0), Cells(cells));
        Assert.Contains(cells, node => node.Pos.IsEqual(2, 4));
        Assert.DoesNotContain(cells, node => walls.Contains((node.Pos.X, node.Pos.Y)));
        // Neighbours, diagonals included, are at most √2 ≈ 1.41 apart, so a limit under 1.5 rules
        // out skipped cells.
        for (int i = 1; i < cells.Length; ++i)
        {
            Assert.True(cells[i].Pos.Distance(cells[i - 1].Pos) < 1.5f, Cells(cells));
        }
    }

    [Fact]
    public void RouteAroundWallsIsTheCheapest()
    {
        // The walls at (2,1) and (3,0) sit across the direct way to (4,0), and the test fixes the
        // exact cells of the route the search picks.
        AStarRoute route = Search(CreateWorld(5, 5, (2, 1), (3, 0)), 0, 2, 4, 0);

        Assert.Equal("(0,2) (1,2) (2,2) (3,1) (4,0)", Cells(route.Route));
    }

    [Fact]
    public void WalledOffGoalFails()
    {
        // (3,3), (3,4) and (4,3) are all of (4,4)'s neighbours in a 5 by 5 grid.
        AStarRoute route = Search(CreateWorld(5, 5, (3, 3), (3, 4), (4, 3)), 0, 0, 4, 4);

        Assert.Equal(AStarRoute.SearchStatus.Failed, route.Status);
        Assert.Null(route.Route);
    }

    [Fact]
    public void EndpointsOutsideOrMissingAreRefused()
    {
        // On a 3 by 3 grid, x = 3 and y = -1 are outside and get refused. SearchStep stays false
        // until both ends are set, and a start alone is not enough.
        AStarRoute route = new AStarRoute(CreateWorld(3, 3));

        Assert.False(route.SetStartPos(3, 0));
        Assert.False(route.SetEndPos(0, -1));
        Assert.False(route.SearchStep());
        Assert.True(route.SetStartPos(0, 0));
        Assert.False(route.SearchStep());
    }

    [Fact]
    public void ClearGoesBackToNone()
    {
        AStarRoute route = Search(CreateWorld(3, 3), 0, 0, 2, 2);
        Assert.Equal(AStarRoute.SearchStatus.Completed, route.Status);

        route.Clear();

        Assert.Equal(AStarRoute.SearchStatus.None, route.Status);
        Assert.Null(route.Route);
    }

    [Fact]
    public void NewEndRestartsTheSearch()
    {
        AStarRoute route = Search(CreateWorld(3, 3), 0, 0, 2, 2);
        Assert.Equal(AStarRoute.SearchStatus.Completed, route.Status);

        // Setting a new end resets the finished search to None, and running it again gives the
        // straight column at x = 0.
        Assert.True(route.SetEndPos(0, 2));
        Assert.Equal(AStarRoute.SearchStatus.None, route.Status);
        RunToEnd(route);

        Assert.Equal("(0,0) (0,1) (0,2)", Cells(route.Route));
    }
}
