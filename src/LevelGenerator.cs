/*
 * Builds puzzle levels in the editor by covering a width × height grid with flows, where a flow is
 * an ordered list of row-major cell indices. Generate and RegenerateThisLevel check the settings,
 * pick an editor level and run either GenerateFlows or, for boards wider than 9, GenerateBigFlows,
 * which solves 5×5 tiles with GenerateFlows and joins them. GenerateFlows draws a pattern of
 * pieces, then keeps adding random walks over unoccupied cells until every cell is covered and the
 * flows pass the count and length checks. Width, height, occupied, flows and isMakingBigFlows are
 * shared by all these steps, and the tiled path overwrites width and height while it runs.
 */
using Data;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelGenerator : MonoBehaviour
{
    [SerializeField]
    EditorSceneHandler editorScene;
    [SerializeField]
    LevelGeneratorUtil u;
    
    [SerializeField]
    public int width;
    [SerializeField]
    public int height;
    [SerializeField]
    public int minFlowCount;
    [SerializeField]
    public int maxFlowCount;
    
    [SerializeField]
    int levelCount;
    [NonSerialized]
    int concatCount;

    [SerializeField]
    bool enableCombineLog = false;
    [SerializeField]
    bool enablePiecesLog = false;
    [SerializeField]
    bool enableDetailPieceLog = false;
    [SerializeField]
    bool enableShowFailedBoard = false;
    [SerializeField]
    bool enableConcatLog = false;

    /// <summary>
    /// -1 means trials are not limited: the trial loops raise their bound on every pass, so they
    /// run until a trial succeeds.
    /// </summary>
    [NonSerialized]
    int         maxTrialCount = -1;
    [NonSerialized]
    bool        enableCombine       = true;
    [NonSerialized]
    bool        enableConcatTwice   = true;
    
    [NonSerialized]
    public Level level;
    [NonSerialized]
    public EPiece[]                 boardPieces;
    [NonSerialized]
    public bool[]                   occupied;
    [NonSerialized]
    public List<List<int>>      flows;
    int                         triedCount;
    /// <summary>
    /// Holds the level's flows from before a regeneration so they can be put back when it fails.
    /// </summary>
    byte[][]                       savedFlows = null;

    /// <summary>
    /// When true, IsFlowsValid skips the min/max flow count check, and GenerateFlows joins up to
    /// concatCount pairs instead of stopping at minFlowCount.
    /// </summary>
    bool isMakingBigFlows = false;

    public void Generate()
    {
        // The bounds use integer math: for width 7, minFlowCount may be at most 21/2 = 10, and
        // maxFlowCount must lie in 7..17.
        if (minFlowCount < 3)
        {
            editorScene.message.Show("min flowCount\n is too small");
            return;
        }
        if (minFlowCount > width * 3/2)
        {
            editorScene.message.Show("min flowCount\n is too many");
            return;
        }
        if (maxFlowCount < width)
        {
            editorScene.message.Show("max flowCount\n is too small");
            return;
        }
        if (maxFlowCount > 17)
        {
            editorScene.message.Show("max flowCount\n is too many");
            return;
        }

        bool success = false;
        // Each pass targets a new level, and success is overwritten each time, so only the last
        // pass decides whether the editor jumps to the newest level.
        for (int n = 0; n < levelCount; n++)
        {
            GetNewLevel();
            isMakingBigFlows = false;
            if (width > 9 && enableCombine)
            {
                success = GenerateBigFlows();
            }
            else
            {
                success = GenerateFlows();
            }
        }
        if (success)
        {
            GoLevel();
        }
    }
    public void RegenerateThisLevel()
    {
        bool success = false;
        // Unlike Generate, this writes new flows into the level already open in the editor.
        level = editorScene.CurrentLevel;
        level.width = width;
        level.height = height;
        savedFlows = level.flows;

        for (int n = 0; n < levelCount; n++)
        {
            if (width > 9 && enableCombine)
            {
                success = GenerateBigFlows();
            }
            else
            {
                success = GenerateFlows();
            }
        }

        if (!success)
        {
            editorScene.message.Show("Regeneration failed");
            level.flows = savedFlows;
            savedFlows = null;
        }
        editorScene.RefreshLevel();
    }
    void GetNewLevel()
    {
        // Sets the index to levels.Count before refreshing, and only reads CurrentLevel after that
        // refresh.
        editorScene.levelIdx = editorScene.levels.Count;
        editorScene.RefreshLevel();
        level = editorScene.CurrentLevel;
        level.width = width;
        level.height = height;
        editorScene.RefreshLevel();
    }
    void GoLevel()
    {
        // Selects the last level in the editor's list.
        editorScene.levelIdx = editorScene.levels.Count - 1;
        editorScene.RefreshLevel();
    }

    bool GenerateFlows()
    {
        // Sets the join budget from the current width and height, which are a single tile's size
        // when called from GenerateFullBigFlows.
        concatCount = width + height;
        InitializeFlows();
        boardPieces = GenerateBoardPieces();

        bool infinity = false;
        int localMaxTrialCount = maxTrialCount;
        if (maxTrialCount == -1)
        {
            localMaxTrialCount = 1;
            infinity = true;
        }
        for (int n = 0; n < localMaxTrialCount; n++)
        {
            if (infinity)
            {
                localMaxTrialCount++;
            }
            // A trial that leaves cells uncovered keeps its flows and occupied cells, so the next
            // trial keeps adding flows to the same board.
            for (int i = 0; i < maxFlowCount; i++)
            {
                if (IsFlowsFull)
                {
                    break;
                }
                flows.Add(GenerateFlow());
            }

            if (IsFlowsFull)
            {
                if (IsFlowsValid)
                {
                    triedCount = n;
                    Debug.Log("Generation succeeded at trial " + triedCount + ".");

                    // Joins adjacent flows, one pair a pass, before the flows are stored: up to
                    // width + height passes, stopping at minFlowCount flows unless big flows are made.
                    if(concatCount > 0)
                    {
                        if (enableConcatLog) Debug.Log("Before concat ");
                        if (enableConcatLog) u.PrintFlows();
                        // Example: 12 flows, minFlowCount 5 and width + height 14 give
                        // Math.Min(14, 12 - 5) = 7 passes.
                        flows = u.ConcatFlows(flows, isMakingBigFlows ? concatCount : Math.Min(concatCount, flows.Count - minFlowCount), enableConcatLog);
                        if (enableConcatLog) Debug.Log("Concatenated flows is");
                        if (enableConcatLog) u.PrintFlows();
                    }

                    // Each cell index is cast to byte to store the flows in the level.
                    level.flows = flows.Select(l=>l.Select(i => (byte)i).ToArray()).ToArray();
                    return true;
                }
                else
                {
                    if (enableShowFailedBoard) Debug.Log("Trial " + n + ", Flow is full but not valid. Retry.");
                    if (enableShowFailedBoard) u.PrintFlows();

                    // New pieces are drawn on trials 0, 5, 10 and so on; on the other failed
                    // trials the pieces are kept and only the flows are reset.
                    if (n % 5 == 0)
                    {
                        boardPieces = GenerateBoardPieces();
                    }
                    InitializeFlows();
                }
            }
            else
            {
                if (enableShowFailedBoard) Debug.Log("Trial " + n + ", Failed to fulfill flows.");
                if (enableShowFailedBoard) u.PrintFlows();
            }
        }

        Debug.Log("Generation failed!");
        return false;
    }
    void InitializeFlows()
    {
        flows = new List<List<int>>();
        occupied = new bool[width * height];
    }

    /// <summary>
    /// Chooses one piece per cell in row-major order, so the left neighbour (n-1) and the cell one
    /// row back (n-width) are always set before they are read. Branches go by the parity of the row
    /// and column and by whether the cell is on the last row or last column of an odd-sized board.
    /// </summary>
    EPiece[] GenerateBoardPieces() 
    { 
        EPiece[] pieces = new EPiece[width * height];
        
        for (int n = 0; n < pieces.Length; n++)
        {
            // Where both sides are odd, the last cell belongs to neither the last odd row nor the
            // last odd column, so it gets a DOT.
            if (IsOdd(height) && IsOdd(width) && n == pieces.Length - 1)
            {
                pieces[n] = EPiece.DOT;
                if (enableDetailPieceLog) Debug.Log("(" + n % width + ", " + n / width + ") = 제윗제오 " + pieces[n]);
            }
            else if (IsOdd(height) && IsOdd(n % width) && IsTopEnd(n))
            {
                pieces[n] = u.GetRandomPieceOfTopEnd();
                if (enableDetailPieceLog) Debug.Log("(" + n % width + ", " + n / width + ") = 제윗홀칸 " + pieces[n]);
            }
            else if (IsOdd(height) && IsTopEnd(n))
            {
                pieces[n] = pieces[n-1] == EPiece.HORIZONAL ? EPiece.UP_LEFT : EPiece.UP_RIGHT;
                if (enableDetailPieceLog) Debug.Log("(" + n % width + ", " + n / width + ") = 제윗짝칸 " + pieces[n]);
            }
            else if (IsOdd(width) && IsOdd(n / width) && IsRightEnd(n))
            {
                pieces[n] = pieces[n-width] == EPiece.VERTICAL ? EPiece.DOWN_RIGHT : EPiece.UP_RIGHT;
                if (enableDetailPieceLog) Debug.Log("(" + n % width + ", " + n / width + ") = 제오홀줄 " + pieces[n]);
            }
            else if (IsOdd(width) && IsRightEnd(n))
            {
                pieces[n] = u.GetRandomPieceOfRightEnd();
                if (enableDetailPieceLog) Debug.Log("(" + n % width + ", " + n / width + ") = 제오짝줄 " + pieces[n]);
            }
            else if (IsOdd(n / width) && IsOdd(n % width))
            {
                // Odd row with odd column: the piece follows from the cell one row back, then from
                // the left neighbour.
                pieces[n] = pieces[n - width] == EPiece.VERTICAL ? EPiece.DOWN_RIGHT
                            : pieces[n - 1] == EPiece.HORIZONAL ? EPiece.UP_LEFT : EPiece.UP_RIGHT;
                if (enableDetailPieceLog) Debug.Log("(" + n % width + ", " + n / width + ") = 홀줄홀칸 " + pieces[n]);
            }
            else if (IsOdd(n / width))
            {
                // The n - width + 1 lookup stays in the same row: an even column on the right end
                // of an odd width takes one of the earlier right-end branches.
                pieces[n] 
                    = pieces[n-width] == EPiece.VERTICAL ? EPiece.DOWN_RIGHT 
                    : pieces[n-width] == EPiece.DOT && pieces[n - width + 1] == EPiece.VERTICAL ? EPiece.UP_RIGHT : u.GetPieceOrDot(EPiece.HORIZONAL);
                if (enableDetailPieceLog) Debug.Log("(" + n % width + ", " + n / width + ") = 홀줄짝칸 " + pieces[n]);
            }
            else if (IsOdd(n % width))
            {
                pieces[n] = u.GetRandomPieceBeside(pieces[n-1]);
                if (enableDetailPieceLog) Debug.Log("(" + n % width + ", " + n / width + ") = 짝줄홀칸 " + pieces[n]);
            }
            else
            {
                pieces[n] = u.GetRandomPiece();
                if (enableDetailPieceLog) Debug.Log("(" + n % width + ", " + n / width + ") = 짝줄짝칸 " + pieces[n]);
            }
        }

        if (enablePiecesLog)
        {
            Debug.Log("boardPieces is generated!");
            u.PrintBoardPieces(pieces);
        }

        return pieces;
    }
    List<int> GenerateFlow()
    {
        List<int> flow = new List<int>();

        // A flow begins at an index from u.GetStartIdx and grows by at most connectCount steps, so
        // it holds at most connectCount + 1 cells. It stops early when GetNextIdx returns -1.
        int index = u.GetStartIdx(occupied);
        int connectCount = u.GetRandomConnectCount();

        Add(flow, index);
        for (int n = 0; n < connectCount; n++)
        {
            int next = u.GetNextIdx(index, flow);
            if (next == -1) break;

            Add(flow, next);
            index = next;
        }

        return flow;
    }
    /// <summary>
    /// The only place cells get marked occupied, which keeps IsFlowsFull in step with the flows.
    /// </summary>
    void Add(List<int> flow, int index)
    {
        flow.Add(index);
        occupied[index] = true;
    }
    bool IsFlowsValid
    {
        get
        {
            if (isMakingBigFlows == false && (flows.Count < minFlowCount || flows.Count > maxFlowCount))
            {
                return false;
            }
            // Every flow needs at least three cells.
            if (!flows.All(f => f.Count > 2))
            {
                return false;
            }
            // At most 17 flows, the same cap Generate puts on maxFlowCount; it applies to big
            // flows too.
            if (flows.Count > 17)
            {
                return false;
            }
            return true;
        }
    }
    bool IsFlowsFull
    {
        get
        {
            // True only once every cell of the current board is covered by some flow.
            return occupied.All(t => t);
        }
    }

    /// <summary>
    /// For negative input this gives false, because % keeps the sign; every index here is zero or
    /// more.
    /// </summary>
    bool IsOdd(int index) { return index % 2 == 1; }
    bool IsRightEnd(int index) { return index % width == width - 1; }
    bool IsTopEnd(int index) { return index / width == height - 1; }

    bool GenerateBigFlows()
    {
        isMakingBigFlows = true;
        concatCount = width + height;

        List<List<int>> bigFlows;
        bool infinity = false;
        int localMaxTrialCount = maxTrialCount;
        if (maxTrialCount == -1)
        {
            localMaxTrialCount = 1;
            infinity = true;
        }
        for (int n = 0; n < localMaxTrialCount; n++)
        {
            if (infinity)
            {
                localMaxTrialCount++;
            }

            // Each trial builds a fresh tiled board, then runs both join steps one or two times
            // with the full board's width + height budget.
            bigFlows = GenerateFullBigFlows();
            bigFlows = u.ConcatFlows(bigFlows, concatCount, enableConcatLog);
            bigFlows = u.ConcatFlowsApart(bigFlows, concatCount, enableConcatLog);

            if (enableConcatTwice)
            {
                bigFlows = u.ConcatFlows(bigFlows, concatCount, enableConcatLog);
                bigFlows = u.ConcatFlowsApart(bigFlows, concatCount, enableConcatLog);
            }

            // Succeeds only when the flow count is strictly below maxFlowCount and
            // u.IsInvalidWithColorsByTurns rejects nothing.
            if (bigFlows.Count < maxFlowCount && !u.IsInvalidWithColorsByTurns(bigFlows))
            {
                Debug.Log("Generation succeeded at trial " + n + ".");
                flows = bigFlows;
                if (enableCombineLog) PrintLL("after concat ", flows);
                level.flows = flows.Select(l => l.Select(i => (byte)i).ToArray()).ToArray();
                return true;
            }
            else
            {
                if (bigFlows.Count >= maxFlowCount)
                {
                    if (enableShowFailedBoard) Debug.Log("Failed to generate big flows! It's too long! : " + bigFlows.Count);
                }
                else
                {
                    if (enableShowFailedBoard) Debug.Log("Failed to generate big flows! It has invalid index!");
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Splits the board into a grid of tiles that are mostly 5×5, where the last column and last
    /// row of tiles take the remainder. For width 12, xRepeat = 12/5 - 1 = 1, which gives tiles 5
    /// and 7 wide. Each tile is solved with GenerateFlows on the shrunk width and height, and its
    /// indices are moved into full-board coordinates.
    /// </summary>
    List<List<int>> GenerateFullBigFlows()
    {
        int xRepeat = width / 5 - 1;
        int yRepeat = height / 5 - 1;

        int widthSave = width, heightSave = height;
        List<List<int>> bigFlows = new List<List<int>>();
        for (int y = 0; y <= yRepeat; y++)
        {
            for (int x = 0; x <= xRepeat ; x++)
            {
                width = x == xRepeat ? widthSave - x * 5 : 5;
                height = y == yRepeat ? heightSave - y * 5 : 5;
                if (GenerateFlows())
                {
                    var vectorFlows = IndexToVector(flows);
                    // Example: tile x = 1 of width 7, index 7 is (0, 1). It moves to (5, 1), which
                    // becomes 5 + 1 × 12 = 17 on a 12-wide board.
                    vectorFlows = vectorFlows.Select(vectorList => vectorList.Select(vector => new Vector2(vector.x + x * 5, vector.y + y * 5)));
                    var result = VectorToIndex(vectorFlows, widthSave);
                    result.ForEach(list => bigFlows.Add(list));
                }
                else
                {
                    Debug.Log("Failed to generate big flows!");
                    // Returns an empty set of flows for the caller to judge; width and height
                    // still hold the tile's size at this point.
                    return new List<List<int>>();
                }
            }
        }

        // Puts back the full board size, which GenerateFlows and the index helpers read while the
        // tiles are built.
        width = widthSave;
        height = heightSave;

        if (enableCombineLog) PrintLL("Full Flows is ", bigFlows);
        return bigFlows;
    }
    List<List<Vector2>> IndexToVector(List<List<int>> flows)
    {
        // Splits each index using the current width, which is the tile's width during tiling: x is
        // the column and y is the row.
        return flows.Select(intList => intList.Select(index => new Vector2(index % width, index / width)));
    }
    List<List<int>> VectorToIndex(List<List<Vector2>> vectorFlows, int widthSave)
    {
        // Rebuilds indices using the full board width that was passed in, not the tile width in
        // the field.
        return vectorFlows.Select(vectorList => vectorList.Select(v => (int)(v.x + v.y * widthSave)));
    }
    /// <summary>
    /// Logs one line per inner list, with its position and its elements separated by spaces.
    /// </summary>
    public void PrintLL<T>(string prefix, List<List<T>> list)
    {
        string got = prefix + "\n";
        for (int n = 0; n < list.Count; n++)
        {

            got += "i : " + n + "\t";
            foreach (var ele in list[n])
            {
                got += ele.ToString();
                got += " ";
            }
            got += "\n";

        }
        Debug.Log(got);
    }
}
