/*
 * Unity component that finds and walks an A* route for one GameObject. Start registers it with
 * AStartManager and takes the world if one already exists; later worlds arrive through SetWorld,
 * which replaces the AStarRoute. StartSearch maps the agent's and EndObject's positions to grid
 * cells. Each Update then runs up to SearchNumPerFrame search steps, times them, and draws the
 * route in the LineRenderer once it completes. While IsMove is set and the route is complete,
 * PositionUpdate steers toward the route cell at RouteIndex and advances the index on arrival.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Diagnostics;
using Debug = UnityEngine.Debug;
using AStarAlgorism;

public class AStartAgent : MonoBehaviour
{
    /// <summary>
    /// Search steps per frame. Zero or less means SearchUpdate runs no step but still records a
    /// time.
    /// </summary>
    public int SearchNumPerFrame;
    public GameObject EndObject;
    public float ArrivalRange;

    [SerializeField]
    private GameObject ArraivalRangeObject;
    [SerializeField]
    private float MoveSpeed;
    [SerializeField]
    private LineRenderer Renderer;


    /// <summary>
    /// One elapsed-millisecond entry per frame in which the search ran; StartSearch clears it.
    /// </summary>
    public List<long> FrameSearchTimeList;

    private AStarRoute Route;
    private AStartWorld World;
    private int RouteIndex;
    private Stopwatch Stopwatch;

    /// <summary>
    /// True at the last route cell once within ArrivalRange. It reads Route.Route, so it needs a
    /// completed search.
    /// </summary>
    public bool IsRouteEnd { get { return RouteIndex == Route.Route.Length - 1 && IsArrival(); } }

    public AStarRoute.SearchStatus SearchStatus { get {
            if (Route == null)
            {
                return AStarRoute.SearchStatus.None;
            }
            return Route.Status;
        } }
    public bool IsSearch { get; private set; }
    public bool IsMove { get; private set; }

    // Start is called before the first frame update
    void Start()
    {
        IsSearch = false;
        RouteIndex = 0;

        AStartWorld world = AStartManager.Instance.WorldInfo;
        if (world != null)
        {
            SetWorld(world);
        }
        Stopwatch = new Stopwatch();

        AStartManager.Instance.RegistAgent(this);

        FrameSearchTimeList = new List<long>();

        // The marker is scaled to the arrival circle's diameter on X and Z; for example,
        // ArrivalRange 0.5 gives scale 1.
        Vector3 scale = ArraivalRangeObject.transform.localScale;
        scale.x = ArrivalRange * 2.0f;
        scale.z = ArrivalRange * 2.0f;
        ArraivalRangeObject.transform.localScale = scale;
    }

    // Update is called once per frame
    void Update()
    {
        // Search runs before movement, so a route completed this frame can be followed in the same
        // frame.
        SearchUpdate();
        PositionUpdate();
    }

    public void SetWorld(AStartWorld world)
    {
        World = world;
        Route = new AStarRoute(World);
    }

    public void StartMove()
    {
        IsMove = true;
    }

    public void StopMove()
    {
        IsMove = false;
    }

    public void StartSearch()
    {
        // No route until the world is created.
        if (Route == null)
        {
            return;
        }
        // Old results are dropped first. If either position is off the grid, the method returns
        // with IsSearch unchanged.
        Route.Clear();
        AStartManager manager = AStartManager.Instance;
        int x, y;
        if (!manager.WorldPosToLatticePos(transform.position, out x, out y))
        {
            return;
        }
        Route.SetStartPos(x, y);

        if (!manager.WorldPosToLatticePos(EndObject.transform.position, out x, out y))
        {
            return;
        }
        Route.SetEndPos(x, y);

        IsSearch = true;
        RouteIndex = 0;
        FrameSearchTimeList.Clear();
    }

    public void PauseSearch()
    {
        IsSearch = false;
    }

    public void ResumeSearch()
    {
        // Only an unfinished search is continued. After Completed, Failed or None, a fresh search
        // starts from the current positions.
        if (SearchStatus == AStarRoute.SearchStatus.Progress)
        {
            IsSearch = true;
        }
        else 
        {
            StartSearch();
        }
    }

    private void SearchUpdate()
    {
        if (!IsSearch)
        {
            return;
        }

        Stopwatch.Reset();
        Stopwatch.Start();
        for (int i = 0; i < SearchNumPerFrame; ++i)
        {
            Debug.Log(string.Format("{0} : 探査 {1} 回目", this.gameObject.name, i));
            // False means a start or end cell is missing, so searching stops.
            if (!Route.SearchStep())
            {
                Debug.LogError("探査を開始する事が出来ません");
                IsSearch = false;
                break;
            }
            if (SearchStatus != AStarRoute.SearchStatus.Progress)
            {
                Debug.Log(string.Format("探査終了 {0}", SearchStatus.ToString()));
                IsSearch = false;
                if (SearchStatus == AStarRoute.SearchStatus.Completed)
                {
                    // Each route cell becomes a line point at its cell centre, raised to the
                    // agent's height.
                    Renderer.positionCount = Route.Route.Length;
                    for (int j = 0; j < Route.Route.Length; ++j)
                    {
                        Vector3 worldPos = new Vector3();
                        Node latticeNode = Route.Route[j];
                        if (!AStartManager.Instance.LatticePosToWorldPos(latticeNode.Pos.X, latticeNode.Pos.Y, ref worldPos))
                        {
                            continue;
                        }
                        worldPos.y = this.transform.position.y;
                        Renderer.SetPosition(j, worldPos);
                    }
                }
                break;
            }
        }
        Stopwatch.Stop();
        FrameSearchTimeList.Add(Stopwatch.ElapsedMilliseconds);

        Debug.Log(string.Format("経路探査時間 {0} [ms]", Stopwatch.ElapsedMilliseconds));
    }

    private void PositionUpdate()
    {
        if (!IsMove)
        {
            return;
        }
        // Movement waits for a completed route.
        if (SearchStatus != AStarRoute.SearchStatus.Completed)
        {
            return;
        }
        if (IsRouteEnd)
        {
            return;
        }

        AStartManager manager = AStartManager.Instance;

        Vector2D latticePos = Route.Route[RouteIndex].Pos;
        Vector3 worldPos = new Vector3();
        if (!manager.LatticePosToWorldPos(latticePos.X, latticePos.Y, ref worldPos))
        {
            Debug.LogError("変換元座標がマス座標の範囲外です");
            return;
        }
        Vector3 pos = this.transform.position;
        worldPos.y = pos.y;

        // Moves along the horizontal direction to the target at MoveSpeed units per second; for
        // example, speed 2 with a 0.5 s frame moves 1 unit.
        var toVec = (worldPos - this.transform.position).normalized;
        this.transform.position += toVec * MoveSpeed * Time.deltaTime;

        if (IsArrival())
        {
            SetNextTargetPos();
        }
    }

    private bool IsArrival()
    {
        AStartManager manager = AStartManager.Instance;

        Vector2D latticePos = Route.Route[RouteIndex].Pos;
        Vector3 worldPos = new Vector3();
        if(!manager.LatticePosToWorldPos(latticePos.X, latticePos.Y, ref worldPos))
        {
            Debug.LogError("変換元座標がマス座標の範囲外です");
            return false;
        }
        Vector3 pos = this.transform.position;
        worldPos.y = pos.y;

        // Compares squared lengths to avoid a square root; with ArrivalRange 0.5 the agent arrives
        // within a squared distance of 0.25.
        return (this.transform.position - worldPos).sqrMagnitude <= ArrivalRange * ArrivalRange;
    }

    private void SetNextTargetPos()
    {
        // Clamped at the last index, where IsRouteEnd stops further movement.
        RouteIndex++;
        if (RouteIndex >= Route.Route.Length)
        {
            RouteIndex = Route.Route.Length - 1;
        }
    }

    private void SetPrevTargetPos()
    {
        RouteIndex--;
        if (RouteIndex < 0)
        {
            RouteIndex = 0;
        }
    }
}
