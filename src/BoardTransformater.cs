/*
 * Rearranges puzzle flows, where each flow is an array of cell-index bytes, by applying one of six
 * board transformations: four quarter-turn rotations and two mirror flips. GetTransformed picks
 * the transformation from the selected daily date plus the level index. Each public method decodes
 * indices into (x, y) vectors, changes those vectors in place and encodes them back into new byte
 * arrays.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class BoardTransformater {

    public enum AXIS
    {
        HORIZONAL, VERTICAL
    }

    public static byte[][] GetTransformed(byte[][] flows)
    {
        // The choice cycles through six cases; for example, a sum of 13 gives 13 % 6 = 1, a
        // 90-degree rotation.
        int index = (DailyPuzzle.year + DailyPuzzle.month + DailyPuzzle.day + PlaySceneHandler.levelIdx) % 6;

        switch (index)
        {
            case 0:
                return GetRotated(flows, 0);
            case 1:
                return GetRotated(flows, 90);
            case 2:
                return GetRotated(flows, 180);
            case 3:
                return GetRotated(flows, 270);
            case 4:
                return GetMirrored(flows, AXIS.HORIZONAL);
            case 5:
                return GetMirrored(flows, AXIS.VERTICAL);
            // Fallback for any index outside 0–5: the flows are re-encoded unchanged.
            default:
                return GetRotated(flows, 0);
        }
    }

    public static byte[][] GetRotated(byte[][] flows, int angle)
    {
        List<List<Vector2>> flowsVector = ConvertByte2VectorList(flows);

        // Turns are applied in whole quarter steps, so 270 gives three calls and 0 gives none;
        // integer division drops any remainder, so 100 gives one.
        for(int i = 0; i < angle / 90; i++)
        {
            RotateRightAngle(flowsVector);
        }

        return ConvertVector2ByteList(flowsVector);
    }

    public static byte[][] GetMirrored(byte[][] flows, AXIS axis)
    {
        List<List<Vector2>> flowsVector = ConvertByte2VectorList(flows);

        if (axis == AXIS.HORIZONAL)
            SymmetryHorizonal(flowsVector);
        else
            SymmetryVertical(flowsVector);

        return ConvertVector2ByteList(flowsVector);
    }


    private static List<List<Vector2>> ConvertByte2VectorList(byte[][] flows)
    {
        // Splits a cell index into column and row; if maxX and maxY are both 5, byte 7 becomes (2,
        // 1).
        return flows.ToList().Select(flow => flow.ToList().Select(b => {

            int x = b % Board.maxX;
            int y = b / Board.maxY;

            return new Vector2(x, y);

        }).ToList()).ToList();
    }

    private static byte[][] ConvertVector2ByteList(List<List<Vector2>> vectsList)
    {
        // Inverse of the decode, x + y * maxX; with maxX 5, (2, 1) returns to 7.
        return vectsList.Select(vecList => vecList.Select(vec => { return (byte)(vec.x + (vec.y * Board.maxX)); }).ToList()).Select(flowList => flowList.ToArray()).ToArray();
    }

    private static void RotateRightAngle(List<List<Vector2>> vectsList)
    {
        vectsList.ForEach(vecL =>
        {
            for (int i = 0; i < vecL.Count; i++)
            {
                // Maps (x, y) to (maxX - 1 - y, x); with maxX 5, (2, 1) becomes (3, 1).
                vecL[i] = new Vector2(-vecL[i].y + Board.maxX - 1, vecL[i].x);
            }
        });
    }

    private static void SymmetryHorizonal(List<List<Vector2>> vectsList)
    {
        vectsList.ForEach(vecL =>
        {
            for (int i = 0; i < vecL.Count; i++)
            {
                // Reflects each column across the board's width: x becomes maxX - 1 - x, and y is
                // kept.
                vecL[i] = new Vector2(-vecL[i].x + Board.maxX - 1, vecL[i].y);
            }
        });
    }

    private static void SymmetryVertical(List<List<Vector2>> vectsList)
    {
        vectsList.ForEach(vecL =>
        {
            for(int i = 0;i < vecL.Count; i++)
            {
                // Reflects each row: y becomes maxX - 1 - y, and x is kept.
                vecL[i] = new Vector2(vecL[i].x, -vecL[i].y + Board.maxX - 1);
            }
        });
    }
}
