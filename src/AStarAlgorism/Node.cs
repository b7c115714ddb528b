/*
 * Node is one grid cell: its integer position and an extra cost added to any step onto it.
 * RouteNode copies a Node's values into a new object and adds the search data that AStarRoute
 * updates. That data is G (cost so far), H (estimate to the goal), their sum Cost used to rank
 * open nodes, the Parent link for rebuilding the path, and the open/closed State.
 */
namespace AStarAlgorism
{
    public class Node
    {
        /// <summary>
        /// 探索用ノード作成
        /// </summary>
        /// <param name="x">ノードのX座標</param>
        /// <param name="y">ノードのY座標</param>
        /// <param name="addCost">追加コスト</param>
        public Node(int x, int y, float addCost)
        {
            Pos = new Vector2D(x, y);
            AdditionalCost = addCost;
        }

        public Vector2D Pos { get; set; }
        public float AdditionalCost { get; set; }

        public override string ToString()
        {
            return string.Format(
                "Pos:{0} AdditionalCost:{1}",
                Pos, AdditionalCost);
        }
    }

    /// <summary>
    /// 経路探索用ノード
    /// </summary>
    public class RouteNode : Node
    {
        public enum NodeState
        {
            None = 0,
            Open,
            Close
        }

        /// <summary>
        /// 探査用ノードのコンストラクタ
        /// </summary>
        public RouteNode(Node node)
            : base(node.Pos.X, node.Pos.Y, node.AdditionalCost)
        {
            G = 0.0f;
            H = 0.0f;
            Parent = null;
        }

        public float Cost { get { return G + H; } }
        public float G { get; set; }
        public float H { get; set; }
        public Node Parent { get; set; }
        public NodeState State { get; set; }

        /// <summary>
        /// 指定したノードからこのノードまでのコストを取得
        /// </summary>
        /// <param name="node">比較するノード</param>
        /// <returns>コスト</returns>
        public float CalcCost(Node node)
        {
            float distance = node.Pos.Distance(Pos);
            // Guards the float sum: if adding AdditionalCost would pass float.MaxValue, MaxValue
            // is returned instead.
            if (float.MaxValue - distance < AdditionalCost)
            {
                return float.MaxValue;
            }
            return distance + AdditionalCost;
        }

        /// <summary>
        /// 指定のノードからのヒューリスティックコストを取得
        /// </summary>
        public float CalcHeuristicCost(Node node)
        {
            // Plain straight-line distance, ignoring every AdditionalCost.
            return node.Pos.Distance(Pos);
        }

        public override string ToString()
        {
            return string.Format(
                "Pos:{0} Cost:{1} State:{2}",
                Pos, Cost, State.ToString());
        }
    }
}
