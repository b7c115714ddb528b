/*
 * Acts as the global scene controller: it spawns obstacles and agent–goal pairs at the centre of
 * the AStartManager grid, rebuilds a square grid from a stored size, and each frame pins an info
 * panel over the selected agent. CurrentAgent is the shared selection that Update reads, and the
 * panel is hidden whenever it is null.
 */
using UnityEngine;
using System.Linq;

public class SceneManager : MonoBehaviour
{
    // Global Instance
    static public SceneManager Instance { get; private set; }

    [SerializeField]
    private GameObject ObstaclePrefab;
    [SerializeField]
    private GameObject AgentPrefab;
    [SerializeField]
    private GameObject GoalPrefab;

    [SerializeField] private RectTransform InfoPanel;
    [SerializeField] private AgentInfoScript AgentInfo;
    [SerializeField] private float WheelSensitive;
    public AStartAgent CurrentAgent;
    public Camera CurrentCamera;

    public int MaxLattice { get; private set; }

    /// <summary>
    /// Only the first instance to wake becomes Instance; later ones leave it unchanged.
    /// </summary>
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(CurrentAgent != null)
        {
            InfoPanel.gameObject.SetActive(true);
            // Converts the agent's world position to screen pixels so the panel follows the agent
            // on screen.
            InfoPanel.position = CurrentCamera.WorldToScreenPoint(CurrentAgent.transform.position);
            AgentInfo.SetStateLabel(CurrentAgent.IsMove);
            AgentInfo.SetSearchStateLabel(CurrentAgent.SearchStatus);
            // Timing labels refresh only when IsSearch is false and the status is Completed, so
            // the per-frame list is summed only after a finished search.
            if(!CurrentAgent.IsSearch && CurrentAgent.SearchStatus == AStarAlgorism.AStarRoute.SearchStatus.Completed)
            {
                AgentInfo.SetSearchFrameTimeLabel(CurrentAgent.FrameSearchTimeList);
                AgentInfo.SetSearchTimeLabel(CurrentAgent.FrameSearchTimeList.Sum());
            }
        }
        else
        {
            InfoPanel.gameObject.SetActive(false);
        }
    }

    public void CreateObstacle()
    {
        Debug.Log("Create Obstacle Object");
        var manager = AStartManager.Instance;
        // Grid extent in world units; for example 10 cells of length 2 gives 20, so spawning at
        // half past the manager's position puts the object at the centre.
        var width = manager.LengthX * manager.MeshLength;
        var height = manager.LengthY * manager.MeshLength;
        Vector3 obstaclePos;
        obstaclePos.x = manager.transform.position.x + width * 0.5f;
        // Height comes from this object rather than the grid, so spawned objects take the scene
        // manager's own Y and rotation.
        obstaclePos.y = this.transform.position.y;
        obstaclePos.z = manager.transform.position.z + height * 0.5f;
        Instantiate(ObstaclePrefab, obstaclePos, this.transform.rotation);
    }

    public void CreateAgent()
    {
        Debug.Log("Create Agent");
        var manager = AStartManager.Instance;
        var width = manager.LengthX * manager.MeshLength;
        var height = manager.LengthY * manager.MeshLength;
        Vector3 agentPos;
        agentPos.x = manager.transform.position.x + width * 0.5f;
        agentPos.y = this.transform.position.y;
        agentPos.z = manager.transform.position.z + height * 0.5f;
        var agent = Instantiate(AgentPrefab, agentPos, this.transform.rotation);
        // The goal spawns at the same point as the agent and is linked through EndObject, which
        // FloorScript reads to colour the goal cell.
        var goal = Instantiate(GoalPrefab, agentPos, this.transform.rotation);
        var script = agent.GetComponent<AStartAgent>();
        script.EndObject = goal;
    }

    public void SetMaxLattice(int maxLattice)
    {
        // Stays 0 until this is called, so pressing the create-world button first would request a
        // 0 by 0 grid.
        MaxLattice = maxLattice;
    }

    public void OnCreateWorldBtn()
    {
        AStartManager.Instance.LengthX = MaxLattice;
        AStartManager.Instance.LengthY = MaxLattice;
        AStartManager.Instance.CreateWorld();
    }
}
