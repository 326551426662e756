/*
 * Supplies the board helpers that a LevelGenerator instance relies on. These cover random numbers
 * and piece choices, neighbour tests on a row-major grid indexed x + y * width with row 0 at the
 * bottom, the step that picks the next cell a flow may grow into, and two passes that merge flows.
 * Cell state is read from gen.occupied and gen.boardPieces, so both must describe the current
 * board before GetNextIdx or the neighbour searches run. ConcatFlows joins flows whose ends touch;
 * ConcatFlowsApart joins flows whose ends are two cells apart through the end cell of a third
 * flow, passing its choice through instance fields. IsInvalidWithColorsByTurns reports whether any
 * alternating four-cell pattern of flows exists.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using JsonFx.Json;
using System;
using BMLinq;

public class LevelGeneratorUtil : MonoBehaviour
{
    [SerializeField]
    LevelGenerator gen;
    /// <summary>
    /// One generator serves every random choice below, so all draws come from a single sequence.
    /// </summary>
    System.Random rand = new System.Random();
    /// <summary>
    /// State for ConcatFlowsApart: InitializeApartInfo clears it, SetValidTargetFlow and
    /// IsLineAwayWithHoleInMiddle fill it during the scan, and ConcatFlowApart reads it; -1 and
    /// null mean not found.
    /// </summary>
    List<int> thisFlow;
    int thisIdx = -1;
    List<int> midFlow;
    int midNumber = -1;
    List<int> targetFlow;
    int targetIdx = -1;

    #region basic logic functions
    /// <summary>
    /// Scans from index 0, so the leftmost empty cell of the lowest row wins; -1 when every cell is
    /// occupied.
    /// </summary>
    public int GetStartIdx(bool[] board)
    {
        for (int i = 0; i < board.Length; i++)
        {
            if (!board[i])
                return i;
        }
        return -1;
    }

    public int GetRandom(int under)
    {
        return rand.Next(under);
    }

    /// <summary>
    /// Rejection sampling: draws in [0, count) until each value has appeared once, giving a random
    /// permutation of 0..count-1; count 0 returns an empty list without drawing.
    /// </summary>
    public List<int> GetRandomOrder(int count)
    {
        List<int> numbers = new List<int>();
        while (numbers.Count < count)
        {
            int number = GetRandom(count);
            if (!numbers.Contains(number))
                numbers.Add(number);
            if (numbers.Count == count)
                break;
        }
        return numbers;
    }

    // for debugging
    public void PrintBoard(bool[] occupied)
    {
        string row = string.Empty;
        string log = string.Empty;
        // Each finished row is prepended, so the highest row prints first and row 0 last; O marks
        // an occupied cell, and cells past the last full row are not printed.
        for (int j = 0; j < occupied.Length / gen.width; j++)
        {
            for (int k = 0; k < gen.width; k++)
            {
                row += occupied[k + j * gen.width] ? "O" : "X";
            }
            log = row + "\n" + log;
            row = string.Empty;
        }
        Debug.Log(log);
    }

    public EPiece GetRandomPiece()
    {
        // Five equally likely draws weight DOT at 1 in 5 and HORIZONAL and VERTICAL at 2 in 5
        // each; the default branch cannot be reached because GetRandom(5) returns 0..4.
        switch (GetRandom(5))
        {
            case 0:
                return EPiece.DOT;
            case 1:
                return EPiece.HORIZONAL;
            case 2:
                return EPiece.HORIZONAL;
            case 3:
                return EPiece.VERTICAL;
            case 4:
                return EPiece.VERTICAL;
            default:
                return EPiece.DEFAULT;
        }
    }

    /// <summary>
    /// One in four chance of DOT, otherwise HORIZONAL.
    /// </summary>
    public EPiece GetRandomPieceOfTopEnd()
    {
        return GetRandom(4) == 0 ? EPiece.DOT : EPiece.HORIZONAL;
    }

    public EPiece GetRandomPieceOfRightEnd()
    {
        return GetRandom(4) == 0 ? EPiece.DOT : EPiece.VERTICAL;
    }

    public EPiece GetRandomPieceOnHorizonal()
    {
        return GetRandom(4) == 0 ? EPiece.DOT : EPiece.VERTICAL;
    }

    public EPiece GetRandomPieceBeside(EPiece nearPiece)
    {
        // Only a HORIZONAL neighbour yields HORIZONAL; any other neighbour yields VERTICAL with a
        // one in four chance of DOT.
        return nearPiece == EPiece.HORIZONAL ? EPiece.HORIZONAL : nearPiece == EPiece.DOT ? GetPieceOrDot(EPiece.VERTICAL) : GetPieceOrDot(EPiece.VERTICAL);
    }

    public EPiece GetPieceOrDot(EPiece piece)
    {
        return GetRandom(4) == 0 ? EPiece.DOT : piece;
    }

    // for debugging
    public void PrintBoardPieces(EPiece[] bP)
    {
        string row = string.Empty;
        string log = string.Empty;
        // Same bottom-up layout as PrintBoard; any piece other than HORIZONAL or VERTICAL, DEFAULT
        // included, prints as D.
        for (int j = 0; j < bP.Length / gen.width; j++)
        {
            row = string.Empty;
            for (int k = 0; k < gen.width; k++)
            {
                var p = bP[k + j * gen.width];
                row += p == EPiece.HORIZONAL ? "H\t" : p == EPiece.VERTICAL ? "V\t" : "D\t";
            }
            log = row + "\n" + log;
        }
        Debug.Log(log);
    }

    // for debugging
    public void PrintFlows()
    {
        string row = string.Empty;
        string log = string.Empty;
        List<int> targetFlows = new List<int>();
        for (int i = 0; i < gen.width * gen.height; i++)
        {
            // Each cell must belong to some flow, since First throws otherwise; the printed value
            // is that flow's position in gen.flows.
            targetFlows.Add(gen.flows.IndexOf(gen.flows.First(flow => flow.Contains(i))));
        }
        for (int j = 0; j < targetFlows.Count / gen.width; j++)
        {
            row = string.Empty;
            for (int k = 0; k < gen.width; k++)
            {
                row = row + targetFlows[k + j * gen.width].ToString() + "\t";
            }
            log = row + "\n" + log;
        }
        Debug.Log(log);
    }

    public int GetRandomConnectCount()
    {
        // avgFlowCount lies in [minFlowCount, maxFlowCount), and equal bounds give Next(0), which
        // is 0. Example: 5x5 board, min 3, max 6, draw 1 gives 4, then (25 - 2) / 4 + 2 = 5 + 2 =
        // 7.
        int avgFlowCount = GetRandom(gen.maxFlowCount - gen.minFlowCount) + gen.minFlowCount;
        int flowCount = (gen.width * gen.height) - 2;
        return (flowCount / avgFlowCount) + 2;
    }

    /// <summary>
    /// A HORIZONAL cell at an even column may only continue to its right neighbour, and a VERTICAL
    /// cell at an even row only to the cell above; at an odd column or row, or on a DOT, a random
    /// empty neighbour is searched. -1 means the flow cannot grow from startIdx.
    /// </summary>
    public int GetNextIdx(int startIdx, List<int> flow)
    {
        bool yOdd = IsOdd(startIdx / gen.width);
        bool xOdd = IsOdd(startIdx % gen.width);
        if (IsHorizonal(startIdx))
        {
            if (xOdd)
                return GetEmptyNearIdxFromHorizonal(startIdx, flow);
            if (!gen.occupied[startIdx + 1]) // if right idx is empty
            {
                return IsAvoidOverlap(startIdx + 1, flow) ? startIdx + 1 : -1;
            }
            return -1;
        }
        if (IsVertical(startIdx))
        {
            if (yOdd)
                return GetEmptyNearIdxFromVertical(startIdx, flow);
            if (!gen.occupied[startIdx + gen.width]) // if up idx is empty
            {
                return IsAvoidOverlap(startIdx + gen.width, flow) ? startIdx + gen.width : -1;
            }
            return -1;
        }
        // DOT
        return GetEmptyNearIdxFromDot(startIdx, flow);
    }

    bool IsOdd(int index)
    {
        return index % 2 == 1;
    }

    bool IsRightEnd(int index)
    {
        return index % gen.width == gen.width - 1;
    }

    bool IsLeftEnd(int index)
    {
        return index % gen.width == 0;
    }

    bool IsTopEnd(int index)
    {
        return index / gen.width == gen.height - 1;
    }

    bool IsDownEnd(int index)
    {
        return index / gen.width == 0;
    }

    bool IsLeftOccupied(int index)
    {
        return gen.occupied[index - 1];
    }

    bool IsLeftHorizonal(int index)
    {
        return gen.boardPieces[index - 1] == EPiece.HORIZONAL;
    }

    bool IsAvoidOverlap(int index, List<int> flow)
    {
        // Works on a copy so the caller's flow is untouched. The last entry is dropped because it
        // is the cell being grown from, which the candidate touches; the candidate is refused if
        // it touches any earlier cell, keeping a flow from running alongside itself.
        var _flow = flow.ToList();
        _flow.RemoveAt(_flow.Count - 1);
        return !_flow.Any(t => IsNear(t, index));
    }

    int GetEmptyNearIdxFromDot(int startIdx, List<int> flow)
    {
        // Tries the four directions in random order and returns the first in-bounds, unoccupied
        // neighbour that passes IsAvoidOverlap, or -1.
        List<int> randomNumbers = GetRandomOrder(4);
        for (int i = 0; i < 4; i++)
        {
            switch (randomNumbers[i])
            {
                case 0: // right
                    if (!IsRightEnd(startIdx) && !gen.occupied[startIdx + 1] && IsAvoidOverlap(startIdx + 1, flow))
                        return startIdx + 1;
                    break;
                case 1: // up
                    if (!IsTopEnd(startIdx) && !gen.occupied[startIdx + gen.width] && IsAvoidOverlap(startIdx + gen.width, flow))
                        return startIdx + gen.width;
                    break;
                case 2: // left
                    if (!IsLeftEnd(startIdx) && !gen.occupied[startIdx - 1] && IsAvoidOverlap(startIdx - 1, flow))
                        return startIdx - 1;
                    break;
                case 3: // down
                    if (!IsDownEnd(startIdx) && !gen.occupied[startIdx - gen.width] && IsAvoidOverlap(startIdx - gen.width, flow))
                        return startIdx - gen.width;
                    break;
            }
        }
        return -1;
    }

    int GetEmptyNearIdxFromHorizonal(int startIdx, List<int> flow)
    {
        // Same search as from a DOT, except that a step up or down may not land on a HORIZONAL
        // cell.
        List<int> randomNumbers = GetRandomOrder(4);
        int nearIdx = -1;
        for (int i = 0; i < 4; i++)
        {
            switch (randomNumbers[i])
            {
                case 0: // right
                    nearIdx = startIdx + 1; // right
                    // nearIdx can be out of range on an edge; the edge test comes first in the
                    // condition, so occupied is only read for a valid index.
                    if (!IsRightEnd(startIdx) && !gen.occupied[nearIdx] && IsAvoidOverlap(nearIdx, flow))
                        return startIdx + 1;
                    break;
                case 1: // up
                    nearIdx = startIdx + gen.width; // up
                    if (!IsTopEnd(startIdx) && !gen.occupied[nearIdx] && !IsHorizonal(nearIdx) && IsAvoidOverlap(nearIdx, flow))
                        return startIdx + gen.width;
                    break;
                case 2: // left
                    nearIdx = startIdx - 1; // left
                    if (!IsLeftEnd(startIdx) && !gen.occupied[nearIdx] && IsAvoidOverlap(nearIdx, flow))
                        return startIdx - 1;
                    break;
                case 3: // down
                    nearIdx = startIdx - gen.width; // down
                    if (!IsDownEnd(startIdx) && !gen.occupied[nearIdx] && !IsHorizonal(nearIdx) && IsAvoidOverlap(nearIdx, flow))
                        return startIdx - gen.width;
                    break;
            }
        }
        return -1;
    }

    int GetEmptyNearIdxFromVertical(int startIdx, List<int> flow)
    {
        // Mirror of the horizontal search: a step left or right may not land on a VERTICAL cell.
        List<int> randomNumbers = GetRandomOrder(4);
        int nearIdx = -1;
        for (int i = 0; i < 4; i++)
        {
            switch (randomNumbers[i])
            {
                case 0: // right
                    nearIdx = startIdx + 1; // right
                    if (!IsRightEnd(startIdx) && !gen.occupied[nearIdx] && !IsVertical(nearIdx) && IsAvoidOverlap(nearIdx, flow))
                        return startIdx + 1;
                    break;
                case 1: // up
                    nearIdx = startIdx + gen.width; // up
                    if (!IsTopEnd(startIdx) && !gen.occupied[nearIdx] && IsAvoidOverlap(nearIdx, flow))
                        return startIdx + gen.width;
                    break;
                case 2: // left
                    nearIdx = startIdx - 1; // left
                    if (!IsLeftEnd(startIdx) && !gen.occupied[nearIdx] && !IsVertical(nearIdx) && IsAvoidOverlap(nearIdx, flow))
                        return startIdx - 1;
                    break;
                case 3: // down
                    nearIdx = startIdx - gen.width; // down
                    if (!IsDownEnd(startIdx) && !gen.occupied[nearIdx] && IsAvoidOverlap(nearIdx, flow))
                        return startIdx - gen.width;
                    break;
            }
        }
        return -1;
    }

    public bool IsHorizonal(int index)
    {
        return gen.boardPieces[index] == EPiece.HORIZONAL;
    }

    public bool IsVertical(int index)
    {
        return gen.boardPieces[index] == EPiece.VERTICAL;
    }

    public bool IsDot(int index)
    {
        return gen.boardPieces[index] == EPiece.DOT;
    }

    /// <summary>
    /// Compares index difference only, so unlike IsBeside a difference of 1 across a row boundary
    /// counts too; with width 5, cells 4 and 5 are near.
    /// </summary>
    public bool IsNear(int prev, int next)
    {
        int diff = Math.Abs(next - prev);
        return diff == 1 || diff == gen.width;
    }

    /// <summary>
    /// Orthogonal adjacency without the row-wrap pair: with width 5, cells 4 and 5 differ by 1 but
    /// 4 is a right end, so they are not beside, while 3 and 4 are.
    /// </summary>
    public bool IsBeside(int prev, int next)
    {
        return (!IsRightEnd(prev) && next - prev == 1) ||
            (!IsRightEnd(next) && prev - next == 1) ||
            Math.Abs(next - prev) == gen.width;
    }

    public T GetRandomItem<T>(List<T> list)
    {
        return list[GetRandom(list.Count)];
    }

    /// <summary>
    /// Each trial merges at most one pair: it walks the flows in a fresh random order and stops at
    /// the first flow that has a partner with an end beside one of its ends, touching it in exactly
    /// one cell on each side. The list is changed in place and returned, and trialCount caps the
    /// merges.
    /// </summary>
    public List<List<int>> ConcatFlows(List<List<int>> flows, int trialCount, bool enableLog)
    {
        if (enableLog)
            Debug.Log("try concat flows!");
        int count = 0; // debugging
        for (int trial = 0; trial < trialCount; trial++)
        {
            var randomOrder = GetRandomOrder(flows.Count);
            for (int i = 0; i < flows.Count; i++)
            {
                int flowNum = randomOrder[i];
                var targetFlow = flows.First(flow => IsHoleNear(flow, flows[flowNum]) && IsNotNearOthers(flow, flows[flowNum]));
                if (targetFlow != null)
                {
                    // The merged flow is stored at flowNum before the partner is removed, because
                    // Remove shifts later entries and flowNum would then point at a different
                    // flow.
                    var concatedFlow = ConcatFlow(flows[flowNum], targetFlow);
                    if (concatedFlow.Count > 0)
                        flows[flowNum] = concatedFlow;
                    else if (enableLog)
                        Debug.Log("concat failed!");
                    if (!flows.Remove(targetFlow) && enableLog)
                    {
                        Debug.Log("after concat, remove failed!");
                    }
                    count++;
                    break;
                }
            }
        }
        if (enableLog)
            Debug.Log("Concatenated flows count is " + count); // Debugging
        return flows;
    }

    bool IsHoleNear(List<int> flow1, List<int> flow2)
    {
        return
            IsBeside(flow1[0], flow2[0]) ||
            IsBeside(flow1[0], flow2[flow2.Count - 1]) ||
            IsBeside(flow1[flow1.Count - 1], flow2[0]) ||
            IsBeside(flow1[flow1.Count - 1], flow2[flow2.Count - 1]);
    }

    /// <summary>
    /// Exactly one cell of each flow touches the other. Example with width 5: [0,1] and [2,7]; only
    /// 1 is beside a cell of flow2 (2), and only 2 is beside a cell of flow1 (1), so the test
    /// holds.
    /// </summary>
    bool IsNotNearOthers(List<int> flow1, List<int> flow2)
    {
        return flow1.Where(i => flow2.Any(j => IsBeside(i, j))).Count() == 1 &&
            flow2.Where(i => flow1.Any(j => IsBeside(i, j))).Count() == 1;
    }

    bool IsNotAnyNearOthers(List<int> flow1, List<int> flow2)
    {
        return flow1.Where(i => flow2.Any(j => IsBeside(i, j))).Count() == 0 &&
            flow2.Where(i => flow1.Any(j => IsBeside(i, j))).Count() == 0;
    }

    /// <summary>
    /// Orients the flows so the touching ends meet in the middle, testing the four end pairs in
    /// this order. Example: flow1 a..b and flow2 c..d with a beside c gives d..c then a..b. An
    /// empty list means no end pair is beside.
    /// </summary>
    List<int> ConcatFlow(List<int> flow1, List<int> flow2)
    {
        if (IsBeside(flow1[0], flow2[0]))
            return BMLinq.BMLinq.Concat(BMLinq.BMLinq.Reverse(flow2), flow1);
        if (IsBeside(flow1[0], flow2[flow2.Count - 1]))
            return flow2.Concat(flow1).ToList();
        if (IsBeside(flow1[flow1.Count - 1], flow2[0]))
            return flow1.Concat(flow2).ToList();
        if (IsBeside(flow1[flow1.Count - 1], flow2[flow2.Count - 1]))
            return BMLinq.BMLinq.Concat(flow1, BMLinq.BMLinq.Reverse(flow2));
        return new List<int>();
    }

    /// <summary>
    /// Joins flows whose ends lie two cells apart in a straight line, with no cell of one beside
    /// the other, by taking the end cell of a third flow that sits between them. At most one merge
    /// per trial.
    /// </summary>
    public List<List<int>> ConcatFlowsApart(List<List<int>> flows, int trialCount, bool enableLog)
    {
        if (enableLog)
            Debug.Log("try concat flows apart");
        int count = 0; // debugging
        for (int trial = 0; trial < trialCount; trial++)
        {
            var randomOrder = GetRandomOrder(flows.Count);
            for (int i = 0; i < flows.Count; i++)
            {
                int flowNum = randomOrder[i];
                InitializeApartInfo();
                thisFlow = flows[flowNum];
                // Every flow is tested, and a later match overwrites the fields set by an earlier
                // one, so the last qualifying flow in list order is used.
                flows.ForEach(flow =>
                {
                    SetValidTargetFlow(thisFlow, flow, flows);
                });
                if (thisIdx != -1 && midNumber != -1 && targetIdx != -1)
                {
                    var concatedFlow = ConcatFlowApart();
                    // Stored before Remove for the same index-shift reason as in ConcatFlows.
                    flows[flowNum] = concatedFlow;
                    if (!flows.Remove(targetFlow) && enableLog)
                    {
                        Debug.Log("after concat, remove failed!");
                    }
                    count++;
                    break;
                }
            }
        }
        if (enableLog)
            Debug.Log("Concatenated flows count apart is " + count); // Debugging
        return flows;
    }

    void InitializeApartInfo()
    {
        thisFlow = null;
        thisIdx = -1;
        midFlow = null;
        midNumber = -1;
        targetFlow = null;
        targetIdx = -1;
    }

    /// <summary>
    /// Records which end of each flow to join; the first bridged end pair in this order wins.
    /// </summary>
    void SetValidTargetFlow(List<int> flow1, List<int> flow2, List<List<int>> flows)
    {
        if (!IsNotAnyNearOthers(flow1, flow2))
        {
            return;
        }
        if (IsLineAwayWithHoleInMiddle(flow1[0], flow2[0], flows))
        {
            thisIdx = 0;
            targetFlow = flow2;
            targetIdx = 0;
            return;
        }
        if (IsLineAwayWithHoleInMiddle(flow1[0], flow2[flow2.Count - 1], flows))
        {
            thisIdx = 0;
            targetFlow = flow2;
            targetIdx = flow2.Count - 1;
            return;
        }
        if (IsLineAwayWithHoleInMiddle(flow1[flow1.Count - 1], flow2[0], flows))
        {
            thisIdx = flow1.Count - 1;
            targetFlow = flow2;
            targetIdx = 0;
            return;
        }
        if (IsLineAwayWithHoleInMiddle(flow1[flow1.Count - 1], flow2[flow2.Count - 1], flows))
        {
            thisIdx = flow1.Count - 1;
            targetFlow = flow2;
            targetIdx = flow2.Count - 1;
            return;
        }
    }

    bool IsLineAwayWithHoleInMiddle(int prev, int next, List<List<int>> flows)
    {
        // The midpoint must be the first or last cell of some flow, and the two cells must then be
        // two apart on one row or two rows apart in one column. The test prev % width < width - 2
        // keeps prev + 2 on prev's row. Width 5: 6 and 8 give midpoint 7; 3 and 5 fail because 3 %
        // 5 = 3 and 5 starts the next row; 2 and 12 are 10 apart, midpoint 7.
        int _midNumber = (prev + next) / 2;
        if (!flows.Any(flow => flow[0] == _midNumber || flow[flow.Count - 1] == _midNumber))
        {
            return false;
        }
        bool onHorizon = prev % gen.width < (gen.width - 2) && next - prev == 2;
        bool onHorizonReversed = next % gen.width < (gen.width - 2) && prev - next == 2;
        var distanceAway = Math.Abs(next - prev) == gen.width * 2;
        var isMiddleAcquired = onHorizon || onHorizonReversed || distanceAway;
        if (isMiddleAcquired)
        {
            midNumber = _midNumber;
            midFlow = flows.First(f => f.Contains(midNumber));
        }
        return isMiddleAcquired;
    }

    List<int> ConcatFlowApart()
    {
        // midNumber goes between the two flows, which are reversed as needed so the chosen ends
        // meet it; thisIdx 0 and targetIdx 0 give reversed target, mid, this. The cell is then
        // removed from midFlow, a list held in flows, so that flow shrinks in place.
        var list = new List<int>() { midNumber };
        var concatedFlow = new List<int>();
        if (thisIdx == 0 && targetIdx == 0)
            concatedFlow = BMLinq.BMLinq.Concat(BMLinq.BMLinq.Concat(BMLinq.BMLinq.Reverse(targetFlow), list), thisFlow);
        else if (thisIdx == 0 && targetIdx != 0)
            concatedFlow = BMLinq.BMLinq.Concat(BMLinq.BMLinq.Concat(targetFlow, list), thisFlow);
        else if (thisIdx != 0 && targetIdx == 0)
            concatedFlow = BMLinq.BMLinq.Concat(BMLinq.BMLinq.Concat(thisFlow, list), targetFlow);
        else if (thisIdx != 0 && targetIdx != 0)
            concatedFlow = BMLinq.BMLinq.Concat(BMLinq.BMLinq.Concat(thisFlow, list), BMLinq.BMLinq.Reverse(targetFlow));
        midFlow.Remove(midNumber);
        return concatedFlow;
    }


    /// <summary>
    /// 연결이 되어있지 않은 상태에서 연속적으로 같은 연결 숫자가 발생해서 퍼즐 판독이 애매해지는 상황이 발생하는데
    /// 여기서 확인되는 패턴은
    /// [1, 1, 3, 3]
    /// [N, N, N, N]
    /// 와 같이 한 칸을 두고 색깔의 순환이 2번 일어나도록 배치되어서 플레이어가 연결할 때 퍼즐의 이어짐을 혼돈하게 됨
    /// </summary>
    public bool IsInvalidWithColorsByTurns(List<List<int>> flows)
    {
        // Each cell is tried as the start of a horizontal and a vertical run of four; the first
        // match returns true.
        for (int i = 0; i < gen.width * gen.height; i++)
        {
            if (IsWithColorsByTurns(i, flows))
                return true;
        }
        return false;
    }

    bool IsWithColorsByTurns(int index, List<List<int>> flows)
    {
        // index through index + 3 must fit in one row; with width 6 only columns 0..2 qualify.
        // Flow indices 2, 5, 2, 5 along the run match.
        if (index % gen.width <= gen.width - 4 && // 우측으로 4칸이 확보되어있으면
            GetColorIdx(flows, index) != GetColorIdx(flows, index + 1) && // 자신의 연결된 숫자와 다르고
            GetColorIdx(flows, index) == GetColorIdx(flows, index + 2) && // 우측으로 2칸 떨어진 것과 연결된 숫자가 같으며
            GetColorIdx(flows, index + 1) == GetColorIdx(flows, index + 3)) // 우측으로 1칸과 3칸 떨어진 것의 연결 숫자가 같은 경우
        {
            return true;
        }
        if (index / gen.width <= gen.height - 4 && // 위쪽으로 4칸이 확보되어있으면
          GetColorIdx(flows, index) != GetColorIdx(flows, index + gen.width) && // 자신의 연결된 숫자와 다르고
          GetColorIdx(flows, index) == GetColorIdx(flows, index + gen.width * 2) && // 위쪽으로 2칸 떨어진 것과 연결된 숫자가 같으며
          GetColorIdx(flows, index + gen.width) == GetColorIdx(flows, index + gen.width * 3)) // 위쪽으로 1칸과 3칸 떨어진 것의 연결 숫자가 같은 경우
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Linear search over all flows; cells in no flow give -1, so two such cells compare equal in
    /// the checks above.
    /// </summary>
    int GetColorIdx(List<List<int>> list, int index)
    {
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].Contains(index))
                return i;
        }
        return -1;
    }
    #endregion
}
