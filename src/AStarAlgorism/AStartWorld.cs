using System.Collections.Generic;
using System.Linq;

namespace AStarAlgorism
{
	/// <summary>
	/// Grid of Nodes in a flat array stored row by row, so index = y * LengthX + x.
	/// </summary>
	public class AStartWorld
	{
        /// <summary>
        /// ワールドクラスのコンストラクタ
        /// </summary>
        /// <param name="world">ノードのリスト</param>
        /// <param name="lenX">Xの長さ</param>
        /// <param name="lenY">Yの長さ</param>
		public AStartWorld(List<Node> world, int lenX, int lenY)
		{
			// Copies the list, so later changes to the caller's list do not reach the world; the
			// list must hold LengthX * LengthY nodes in row order.
			WorldNodes = world.ToArray();
			LengthX = lenX;
			LengthY = lenY;
		}

        /// <summary>
        /// 中身の配列
        /// </summary>
		public Node[] WorldNodes { get; private set; }

        /// <summary>
        /// Xの長さ
        /// </summary>
        public int LengthX { get; private set; }

        /// <summary>
        /// Yの長さ
        /// </summary>
        public int LengthY { get; private set; }

        /// <summary>
        /// 指定したIndexのノード検索
        /// </summary>
        /// <param name="index">検索するIndex</param>
        public Node GetNodeByIndex(int index)
		{
			if (index < 0 || index >= (LengthY * LengthX))
			{
				return null;
			}
			return WorldNodes[index];
		}

        /// <summary>
        /// 座標からのノード検索
        /// </summary>
        /// <param name="x">Xの座標</param>
        /// <param name="y">Yの座標</param>
		public Node GetNodeByXY(int x, int y)
		{
			// Each axis is checked separately; checking only the flat index would let x = LengthX
			// wrap onto the next row.
			if (x < 0 || x >= LengthX)
			{
				return null;
			}
			if (y < 0 || y >= LengthY)
			{
				return null;
			}
			return WorldNodes[GetIndexByXY(x,y)];
		}

        /// <summary>
        /// Indexから座標の変換
        /// </summary>
        /// <param name="index">検索するIndex</param>
        /// <param name="x">結果X座標の出力変数</param>
        /// <param name="y">結果Y座標の出力変数</param>
		public void GetXYByIndex(int index, out int x, out int y)
		{
			GetXYByIndex(index, LengthX, LengthY, out x, out y);
		}

        /// <summary>
        /// 座標からのIndex取得
        /// <param name="x">Xの座標</param>
        /// <param name="y">Yの座標</param>
        /// </summary>
		public int GetIndexByXY(int x, int y)
		{
			return GetIndexByXY(x, y, LengthX, LengthY);
		}

        /// <summary>
        /// 指定した座標が範囲内かを調べる
        /// <param name="x">Xの座標</param>
        /// <param name="y">Yの座標</param>
        /// </summary>
        public bool IsContent(int x, int y)
        {
            return x >= 0 && x < LengthX && y >= 0 && y < LengthY;
        }

        /// <summary>
        /// 指定したIndexをXYに変換する
        /// <param name="index">変換元Index</param>
        /// <param name="lengthX">Xの長さ</param>
        /// <param name="lengthY">Yの長さ</param>
        /// <param name="x">結果出力用X座標</param>
        /// <param name="y">結果出力用Y座標</param>
        /// </summary>
        public static void GetXYByIndex(int index, int lengthX, int lengthY, out int x, out int y)
		{
			// Inverse of GetIndexByXY; for example index 7 with lengthX 5 gives (2,1). lengthY is
			// not used, and lengthX must be non-zero.
			x = index % lengthX;
			y = index / lengthX;
		}

        /// <summary>
        /// 指定した座標をIndexに変換する
        /// <param name="x">変換元X座標</param>
        /// <param name="y">変換元Y座標</param>
        /// <param name="lengthX">Xの長さ</param>
        /// <param name="lengthY">Yの長さ</param>
        /// </summary>
        public static int GetIndexByXY(int x, int y, int lengthX, int lengthY)
		{
			// No range check; callers test IsContent first. Example: (2,1) with lengthX 5 gives 7.
			return y * lengthX + x;
		}
	}
}
