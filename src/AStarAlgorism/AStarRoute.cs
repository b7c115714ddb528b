/*
 * Runs an A* search over the grid of an AStartWorld one expansion at a time, so a caller can
 * spread the work over several frames. SetStartPos and SetEndPos pick the endpoints. Each
 * SearchStep call then expands the open node with the lowest G+H, until the end node is picked
 * (Completed) or no open node remains (Failed). NodeCache maps a grid index to one RouteNode per
 * cell for the current search, and NodeList keeps every node ever opened; Clear empties both.
 * Route walks Parent links back from the end once the search is Completed and caches the resulting
 * array.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace AStarAlgorism
{
    public class AStarRoute
    {
		/// <summary>
		/// None until the first SearchStep and Progress while steps run. Completed and Failed are
		/// final: SearchStep leaves them unchanged until Clear or a new endpoint resets the status.
		/// </summary>
		public enum SearchStatus
		{
			None = 0,
			Progress,
			Completed,
			Failed
		}

		/// <summary>
		/// X and Y offsets of the eight neighbours, diagonals included. Through CalcCost a diagonal
		/// step costs about 1.414 and a straight step costs 1, plus the target cell's
		/// AdditionalCost.
		/// </summary>
		static int[,] AroundIndex = new int[8, 2]
		{
			{-1, -1}, { 0, -1 }, { 1, -1 }, {-1,  0 },
			{ 1,  0}, {-1,  1 }, { 0,  1 }, { 1,  1 }
		};

		private AStartWorld World;
		private Node[] _Route;

		public AStarRoute(AStartWorld world)
		{
			World = world;
			Status = SearchStatus.None;
			NodeList = new LinkedList<RouteNode>();
			NodeCache = new Dictionary<int, RouteNode>();
		}

		public SearchStatus Status { get; private set; }
		public Node StartNode { get; private set; }
		public Node EndNode { get; private set; }
		/// <summary>
		/// Built on the first read after the search completes. A read before then returns null and
		/// caches nothing, so a later read tries again.
		/// </summary>
		public Node[] Route
		{
			get
			{
				if (_Route == null)
				{
					_Route = CreateRoute();
				}
				return _Route;
			}
		}
		public Dictionary<int, RouteNode> NodeCache { get; private set; }
		public LinkedList<RouteNode> NodeList { get; private set; }

		/// <summary>
		/// 探索の開始地点を設定
		/// </summary>
		/// <param name="x">X座標</param>
		/// <param name="y">Y座標</param>
		/// <returns>true:設置成功 false:生成失敗</returns>
		public bool SetStartPos(int x, int y)
		{
			// A search that is in progress or finished is cleared, so the next SearchStep starts
			// over from the new start.
			if (Status != SearchStatus.None)
			{
				Clear();
			}
			if (!World.IsContent(x, y))
			{
				return false;
			}
			StartNode = World.GetNodeByXY(x, y);

			return StartNode != null;
		}

		/// <summary>
		/// 探索の終了地点を設定
		/// </summary>
		/// <param name="x">X座標</param>
		/// <param name="y">Y座標</param>
		/// <returns>true:設置成功 false:生成失敗</returns>
		public bool SetEndPos(int x, int y)
		{
			// Like SetStartPos, a new end invalidates any search in progress or finished.
			if (Status != SearchStatus.None)
			{
				Clear();
			}
			if (!World.IsContent(x, y))
			{
				return false;
			}
			EndNode = World.GetNodeByXY(x, y);

			return EndNode != null;
		}

		/// <summary>
		/// 探索を1回実行
		/// </summary>
		public bool SearchStep()
		{
			if (StartNode == null || EndNode == null)
			{
				return false;
			}
			if (Status == SearchStatus.Completed || Status == SearchStatus.Failed)
			{
				return true;
			}
			// The first step seeds the open list with only the start node, giving it G 0 and, as
			// H, its straight-line distance to the end.
			if (Status == SearchStatus.None)
			{
				RouteNode routeNode = GetRouteNodeByNode(StartNode);
				routeNode.G = 0.0f;
				routeNode.H = routeNode.CalcHeuristicCost(EndNode);
				routeNode.State = RouteNode.NodeState.Open;
				NodeList.AddLast(routeNode);
				Status = SearchStatus.Progress;
			}

			if (Status == SearchStatus.Progress)
			{
				SearchImpl();
			}

			return true;
		}

		/// <summary>
		/// 計算途中データの削除
		/// </summary>
		public void Clear()
		{
			// Only per-search data is reset; StartNode and EndNode stay set, so a following
			// SearchStep reruns the same search.
			Status = SearchStatus.None;
			NodeCache.Clear();
			NodeList.Clear();
			_Route = null;
		}
		
		private void SearchImpl()
		{
			// 探索が存在しない
			if (NodeList.Count == 0)
			{
				Status = SearchStatus.Failed;
				return;
			}

			// 目標値に一番近いF値のノードを取得
			RouteNode routeNode = GetMinFNode(EndNode);

			// 開いているノードが存在しない
			if (routeNode == null)
			{
				Status = SearchStatus.Failed;
				return;
			}

			// 探索ノードが終了ノードだったら終了
			if (routeNode.Pos.IsEqual(EndNode.Pos))
			{
				// The search ends when the end node is chosen for expansion, not when it is first
				// reached as a neighbour.
				Status = SearchStatus.Completed;
				return;
			}

			// 探索ノードを閉鎖リスト化
			routeNode.State = RouteNode.NodeState.Close;

			// 探索ノードの周辺ノードを展開
			for (int i = 0; i < AroundIndex.GetLength(0); i++)
			{
				// Offsets can leave the grid; GetNodeByCacheOrWorld returns null for those cells,
				// and they are skipped below.
				int x = routeNode.Pos.X + AroundIndex[i, 0];
				int y = routeNode.Pos.Y + AroundIndex[i, 1];

				// 経路用周辺ノードを取得
				RouteNode aroundNode = GetNodeByCacheOrWorld(x, y);

				// 周辺ノードが存在しない
				if (aroundNode == null)
				{
					continue;
				}

				// 経路探索ノードから周辺ノードまでに掛かるスコアを計算
				float gPerCost = routeNode.G + aroundNode.CalcCost(routeNode);
				// 目標値から周辺ノードまでの推定スコアを計算
				float hPerCost = aroundNode.CalcHeuristicCost(EndNode);
				// ヒューリスティックスコアを計算
				float fPerCost = gPerCost + hPerCost;

				// 周辺ノードが探索済みのものではない場合状態を更新し追加
				if (aroundNode.State != RouteNode.NodeState.Open && aroundNode.State != RouteNode.NodeState.Close)
				{
					// A cell seen for the first time (state None) is opened with this node as its
					// parent and added to NodeList.
					aroundNode.H = hPerCost;
					aroundNode.G = gPerCost;
					aroundNode.Parent = routeNode;
					aroundNode.State = RouteNode.NodeState.Open;
					NodeList.AddLast(aroundNode);
				}
				// 探索済みでスコアが更新する場合
				else if (aroundNode.State == RouteNode.NodeState.Open && fPerCost < aroundNode.Cost)
				{
					// An open node reached more cheaply keeps its place in NodeList and only takes
					// the lower cost and the new parent. H is fixed for a given cell, so comparing
					// F amounts to comparing G.
					aroundNode.H = hPerCost;
					aroundNode.G = gPerCost;
					aroundNode.Parent = routeNode;
				}
				// 探索済みで探索終了済みのノードの場合
				else if (aroundNode.State == RouteNode.NodeState.Close && fPerCost < aroundNode.Cost)
				{
					// A closed node reached more cheaply is reopened. It is still in NodeList, so
					// setting its state is enough for GetMinFNode to find it again.
					aroundNode.H = hPerCost;
					aroundNode.G = gPerCost;
					aroundNode.Parent = routeNode;
					aroundNode.State = RouteNode.NodeState.Open;
				}
			}

			return;
		}

		/// <summary>
		/// 座標のノードを検索後、キャッシュに保存
		/// キャッシュに保存されているものはキャッシュしたノードから取得
		/// </summary>
		/// <param name="x">X座標</param>
		/// <param name="y">Y座標</param>
		private RouteNode GetNodeByCacheOrWorld(int x, int y)
		{
			// Keeps one RouteNode per cell for the whole search, keyed by y*LengthX+x, so G, H,
			// Parent and State persist between steps.
			if (!World.IsContent(x, y))
			{
				return null;
			}

			int index = World.GetIndexByXY(x, y);
			RouteNode processNode;
			if (NodeCache.TryGetValue(index, out processNode))
			{
				return processNode;
			}
			processNode = new RouteNode(World.GetNodeByXY(x, y));
			NodeCache.Add(index, processNode);
			
			return processNode;
		}

		/// <summary>
		/// Nodeを参照してRouteNodeを取得
		/// キャッシュに保存されているものはそちらを返す
		/// </summary>
		private RouteNode GetRouteNodeByNode(Node node)
		{
			if (node == null)
			{
				return null;
			}
			// Uses the same index key as GetNodeByCacheOrWorld, so a Node and its RouteNode
			// resolve to the same cache entry.
			int index = World.GetIndexByXY(node.Pos.X, node.Pos.Y);
			RouteNode processNode;
			if (NodeCache.TryGetValue(index, out processNode))
			{
				return processNode;
			}
			processNode = new RouteNode(node);
			NodeCache.Add(index, processNode);
			return processNode;
		}

		/// <summary>
		/// 指定したノードに一番近い探索リストのノードを取得
		/// </summary>
		/// <param name="targetNode">目標ノード</param>
		private RouteNode GetMinFNode(Node targetNode)
		{
			RouteNode frontNode = null;
			float minFScore = float.MaxValue;

			// Scans all of NodeList, closed nodes included. Only a strictly lower F replaces the
			// current pick, so on a tie the earliest-added open node wins.
			foreach (RouteNode process in NodeList)
			{
				if (process.State != RouteNode.NodeState.Open)
				{
					continue;
				}

				float fScore = process.Cost;
				if (minFScore > fScore)
				{
					frontNode = process;
					minFScore = fScore;
				}
			}

			return frontNode;
		}

		/// <summary>
		/// 探索終了時に経路リストを探索
		/// </summary>
		/// <returns>経路リスト(失敗ならnull)</returns>
		private Node[] CreateRoute()
		{
			if (Status != SearchStatus.Completed)
			{
				return null;
			}

			LinkedList<Node> route = new LinkedList<Node>();

			// Follows Parent links back from the end. The start node has no parent, so
			// GetRouteNodeByNode(null) returns null and ends the loop. AddFirst leaves the path in
			// start-to-end order.
			for (RouteNode routeNode = GetRouteNodeByNode(EndNode); routeNode != null; routeNode = GetRouteNodeByNode(routeNode.Parent))
			{
				route.AddFirst(routeNode);
			}

			return route.ToArray();
		}
    }
}
