/*
 * Colours one grid cell each frame by what stands on it and marks it as a wall while a collider
 * overlaps it. Update compares every agent and goal position with the lattice coordinates held in
 * the shared Node, and the trigger callbacks change that same Node's extra cost.
 */
using UnityEngine;

public class FloorScript : MonoBehaviour
{
    [SerializeField]
    private Material _AgentFloorMaterial;
    [SerializeField]
    private Material _GoalFloorMaterial;
    [SerializeField]
    private Material _NormalMaterial;
    [SerializeField]
    private Material _WallMaterial;

    [SerializeField]
    private Renderer _Renderer;
    public Renderer Renderer
    {
        get
        {
            return _Renderer;
        }
    }

    public AStarAlgorism.Node Node;
    public int PosX
    {
        get
        {
            return Node.Pos.X;
        }
    }
    public int PosY
    {
        get
        {
            return Node.Pos.Y;
        }
    }

    public bool IsWall;

    void Start()
    {
        _Renderer.material = _NormalMaterial;
    }

    void Update()
    {
        var manager = AStartManager.Instance;
        var agents = manager.Agents;
        // Stays true only if no agent or goal maps to this cell, so the normal material comes back
        // once they leave.
        bool judge = true;
        foreach (var agent in agents)
        {
            int x, y;
            if (manager.WorldPosToLatticePos(agent.transform.position, out x, out y))
            {
                if(IsEqual(x, y))
                {
                    Renderer.material = _AgentFloorMaterial;
                    judge = false;
                }
            }
            // Checked after the agent position, so the goal material wins when an agent stands on
            // its own goal, and later agents in the list override earlier ones.
            if (manager.WorldPosToLatticePos(agent.EndObject.transform.position, out x, out y))
            {
                if (IsEqual(x, y))
                {
                    Renderer.material = _GoalFloorMaterial;
                    judge = false;
                }
            }
        }

        if (judge)
        {
            Renderer.material = _NormalMaterial;
        }

        // Wall
        if (IsWall)
        {
            // Applied last so a wall cell shows the wall material even when an agent or goal is on
            // it.
            Renderer.material = _WallMaterial;
        }
    }

    public bool IsEqual(int x, int y)
    {
        return (PosX == x && PosY == y);
    }

    private void OnTriggerStay(Collider other)
    {
        IsWall = true;
        // Set on every physics step the overlap lasts, and OnTriggerExit puts it back to zero when
        // a collider leaves.
        Node.AdditionalCost = float.MaxValue;
    }

    private void OnTriggerExit(Collider other)
    {
        IsWall = false;
        Node.AdditionalCost = 0.0f;
    }

}
