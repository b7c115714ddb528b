/*
 * Scene-wide singleton that builds the grid world and relays commands to every registered agent.
 * CreateWorld spawns one floor tile per cell, builds the matching AStartWorld, hands it to each
 * agent and frames the top-view camera over the grid. WorldPosToLatticePos and
 * LatticePosToWorldPos convert between scene positions and cell coordinates. Both use this
 * object's position as the grid corner and MeshLength as the cell size.
 */
using System.Collections.Generic;
using UnityEngine;
using AStarAlgorism;

public class AStartManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance's Awake only; later instances leave it unchanged.
    /// </summary>
    public static AStartManager Instance { get; private set; }

    public AStartWorld WorldInfo { get; private set; }

    public int LengthX;
    public int LengthY;

    [SerializeField]
    private Camera TopViewCamera;
    [SerializeField]
    private float CameraPosY;
    [SerializeField]
    private float CameraHeightCoeff;
    [SerializeField]
    private float Scale;
    [SerializeField]
    private GameObject FloorPrefab;
    [SerializeField]
    private List<AStartAgent> _Agents;
    [SerializeField]
    private List<FloorScript> _Floors;

    public List<AStartAgent> Agents { get { return _Agents; } }
    public List<FloorScript> Floors { get { return _Floors; } }
    public float BaseMeshLength { get { return 10.0f; } }
    /// <summary>
    /// Cell size is BaseMeshLength times Scale; for example, Scale 0.5 gives 5 units per cell.
    /// </summary>
    public float MeshLength { get { return BaseMeshLength * Scale; } }

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            // Lists assigned in the Inspector are replaced here, so agents and floors come only
            // from RegistAgent and CreateWorld.
            _Agents = new List<AStartAgent>();
            _Floors = new List<FloorScript>();
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Agents.Count == 0)
        {
            return;
        }
    }

    public void SetSearchNumPerFrame(int num)
    {
        foreach(AStartAgent agent in _Agents)
        {
            agent.SearchNumPerFrame = num;
        }
    }

    public void StartSearch()
    {
        foreach (AStartAgent agent in _Agents)
        {
            agent.StartSearch();
        }
    }

    public void StartMove()
    {
        foreach (AStartAgent agent in _Agents)
        {
            agent.StartMove();
        }
    }

    public void StopMove()
    {
        foreach (AStartAgent agent in _Agents)
        {
            agent.StopMove();
        }
    }

    public void CreateWorld()
    {
        Debug.Log(string.Format("ワールド作成 ({0},{1})", LengthX, LengthY));
        ClearFloor();
        List<Node> nodes = new List<Node>();
        // Cells are created row by row with x changing fastest, so list position equals
        // y*LengthX+x, the index AStartWorld uses. With LengthX 3, cell (1,2) is entry 7.
        for (int y = 0; y < LengthY; ++y)
        {
            for (int x = 0; x < LengthX; ++x)
            {
                Vector3 localScale = new Vector3(Scale, Scale, Scale);
                Vector3 pos = new Vector3();
                pos.y = this.transform.position.y;
                // Each tile is centred in its cell: cell (x, y) covers x*MeshLength to
                // (x+1)*MeshLength, measured from this manager's position.
                pos.x = this.transform.position.x + MeshLength * x + MeshLength * 0.5f;
                pos.z = this.transform.position.z + MeshLength * y + MeshLength * 0.5f;
                var newFloor = GameObject.Instantiate(FloorPrefab, this.transform);
                newFloor.transform.position = pos;
                newFloor.transform.localScale = localScale;
                // Every cell starts with an additional cost of 0, and its FloorScript holds a
                // reference to this same Node.
                Node node = new Node(x, y, 0.0f);
                nodes.Add(node);
                FloorScript floorScript = newFloor.GetComponent<FloorScript>();
                floorScript.Node = node;
                _Floors.Add(floorScript);
            }
        }

        WorldInfo = new AStartWorld(nodes, LengthX, LengthY);
        foreach (AStartAgent agent in Agents)
        {
            agent.SetWorld(WorldInfo);
        }

        // カメラの移動
        float worldWidth = LengthX * MeshLength;
        float worldHeight = LengthY * MeshLength;
        // worldLength is the diagonal of a rectangle worldHeight tall and worldHeight*aspect wide.
        // height is the distance at which half that diagonal fills half the vertical field of
        // view, times CameraHeightCoeff. The camera sits above the grid centre at y equal to half
        // of height.
        float worldDepth = worldHeight * TopViewCamera.aspect;
        float worldLength = Mathf.Sqrt(worldDepth * worldDepth + worldHeight * worldHeight);

        float focus = worldLength * 0.5f;
        float height = focus / Mathf.Tan(TopViewCamera.fieldOfView * 0.5f * Mathf.Deg2Rad) * CameraHeightCoeff;
        Vector3 camPos = new Vector3();
        camPos.x = worldWidth;
        camPos.z = worldHeight;
        camPos *= 0.5f;
        camPos += this.transform.position;
        camPos.y = height * 0.5f;
        TopViewCamera.transform.position = camPos;
    }

    public void ClearFloor()
    {
        Debug.Log("床オブジェクト解法");
        foreach (FloorScript script in _Floors)
        {
            // Destroy removes the tiles at the end of the frame, while the list is emptied
            // immediately.
            GameObject.Destroy(script.gameObject);
        }
        _Floors.Clear();
    }

    public void RegistAgent(AStartAgent agent)
    {
        // Called from each agent's Start; the list accepts duplicates.
        Agents.Add(agent);
    }

    public bool WorldPosToLatticePos(Vector3 pos, out int x, out int y)
    {
        Vector3 basePos = this.transform.position;
        pos -= basePos;
        // Rounds down, so positions just below zero map to index -1 and count as outside the grid.
        x = Mathf.FloorToInt(pos.x / MeshLength);
        y = Mathf.FloorToInt(pos.z / MeshLength);

        // Example: MeshLength 5 and an offset of (12, 0, 7) from this object give cell (2, 1).
        if (!WorldInfo.IsContent(x, y))
        {
            return false;
        }
        return true;
    }

    public bool LatticePosToWorldPos(int x, int y, ref Vector3 pos)
    {
        if (!WorldInfo.IsContent(x, y))
        {
            return false;
        }
        // Measured from this transform's position, as CreateWorld and WorldPosToLatticePos are.
        pos.x = this.transform.position.x + x * MeshLength + MeshLength * 0.5f;
        pos.z = this.transform.position.z + y * MeshLength + MeshLength * 0.5f;
        // Y is set to 0; the agent's callers replace it with the agent's own height.
        pos.y = 0.0f;

        return true;
    }
}
