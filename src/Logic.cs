/*
 * Turns pointer input into per-color pipe paths on a tile board: a press picks or restarts a
 * color's line, drags extend it step by step toward the tile under the pointer, and a release
 * commits an undo snapshot, closes onto an adjacent end hole and recolors floors. Each color's
 * path is a list of tiles in pipeLines, and every change goes through AddPipe and RefreshPipes so
 * the tiles' drawn links stay in step with the lists. Dragging across another color cuts that
 * color's tail into a standing-by list, which is put back if the drag leaves again and made
 * permanent on release. Undo works in two stages: a press stores a temporary snapshot, and the
 * release promotes it only if the active line actually changed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Logic : MonoBehaviour
{
    [SerializeField]
    bool smartConnect = true;

    [SerializeField]
    Jump undoBtnJump;

    [SerializeField]
    Hint hint;

    [SerializeField]
    GameObject instances;

    [NonSerialized]
    public bool canUndo;

    [NonSerialized]
    public bool enabled;

    /// <summary>
    /// Index of the color being drawn; -1 means no line is active, and the drag and release
    /// handlers return early on it.
    /// </summary>
    [NonSerialized]
    public int colorIdx = -1;
    /// <summary>
    /// Last color cut by an invasion during the current drag, so the disconnect sound plays once
    /// per newly cut color rather than on every step.
    /// </summary>
    private int invadedColorIdx = -1;

    [NonSerialized]
    public List<List<Tile>> pipeLines;
    /// <summary>
    /// Tail tiles cut from another color during the current drag; they are restored or discarded
    /// when the drag moves on or the pointer is released.
    /// </summary>
    List<Tile> standingByList = new List<Tile>();

    /// <summary>
    /// Shared across instances; it grows only when a committed move edits a different color from
    /// the previous committed move.
    /// </summary>
    public static int moveCount;

    /// <summary>
    /// Committed undo state, promoted from the standing snapshot on release, and the temporary
    /// snapshot taken on each press.
    /// </summary>
    List<List<Tile>> savedPipeLines;
    List<List<Tile>> standingSavedLines;

    int savedMoveCount;
    int standSaveMoveCount;

    int savedColorIdx = -1;
    int standSaveColorIdx = -1;

    /// <summary>
    /// Color committed before savedColorIdx, used to roll savedColorIdx back when an undo leaves
    /// that color's line with at most one tile.
    /// </summary>
    int prevSavedColorIdx = -1;

    float prevClickTime = -1f;

    public Action OnDidDown;
    public Action OnDidDrag;
    public Action OnDidUp;
    public Action OnAllHoleConnectedButNotCleared;

     public void Initialize()
    {
        // One empty tile list per flow of the level, indexed by color.
        int flowCount = PlaySceneHandler.CurrentLevel.flows.Length;

        pipeLines = new List<List<Tile>>();
        for (int i = 0; i < flowCount; i++)
        {
            pipeLines.Add(new List<Tile>());
        }

        ResetUndo();
        hint.Reset();
        colorIdx = -1;
        moveCount = 0;

        didCompleteOneLine = false;
        canUndo = false;
    }

    public void ResetPipeLines()
    {
        pipeLines.ForEach((p) => { p.Clear(); });
        colorIdx = -1;
        moveCount = 0;

        hint.Refresh();
        ResetUndo();
        // colorIdx was just set to -1, so this release call returns at its first check.
        OnMouseUp();

        didCompleteOneLine = false;
    }

    public void StartLogic()
    {
        // Unsubscribing before subscribing keeps repeated StartLogic calls from attaching the
        // handlers twice.
        InputManagerWithStylusPen.onMouseDown -= onMouseDown;
        InputManagerWithStylusPen.onMouseDrag -= OnMouseDrag;
        InputManagerWithStylusPen.onMouseUp -= OnMouseUp;

        InputManagerWithStylusPen.onMouseDown += onMouseDown;
        InputManagerWithStylusPen.onMouseDrag += OnMouseDrag;
        InputManagerWithStylusPen.onMouseUp += OnMouseUp;

        enabled = true;
    }

    public void EndLogic()
    {
        InputManagerWithStylusPen.onMouseDown -= onMouseDown;
        InputManagerWithStylusPen.onMouseDrag -= OnMouseDrag;
        InputManagerWithStylusPen.onMouseUp -= OnMouseUp;

        enabled = false;

        canUndo = false;
    }

    bool activateAnyTile = false;
    bool triggerJumpUndo = false;
    bool didSmartConnect = false;

    Tile downT = null;

    /// <summary>
    /// Board index of the tile under the pointer, -1 when over none; set from outside and read by
    /// all three input handlers.
    /// </summary>
    public static int tileIndexOnMouse = -1;

    public bool UseHint()
    {
        return hint.Use(pipeLines);
    } 

    public void ResetHint()
    {
        hint.Reset();
    }

    public void Undo()
    {
        if (savedPipeLines == null)
        {
            return;
        }

        RestoreUndo();
    }

    void onMouseDown()
    {
        // This local shadows the field of the same name; the field is only assigned near the end,
        // after the line has been edited.
        Tile downT = TileUtil.GetTile(tileIndexOnMouse);

        if (downT == null)
        {
            return;
        }

        // Pressing an empty non-hole tile starts nothing, so colorIdx keeps its previous value.
        if (downT.IsEmpty && !downT.IsHole)
        {
            return;
        }

        didSmartConnect = false;
        invadedColorIdx = -1;

        colorIdx = downT.ColorIdx;

        // The snapshot is taken before editing, so it holds the lines as they were before this
        // press.
        SaveTempUndo();

        if (downT.IsHole)
        {
            // Pressing a hole restarts its color from that hole, discarding the old path.
            pipeLines[colorIdx].Clear();
            AddPipe(downT, colorIdx);
        }
        
        if (!downT.IsHole)
        {
            // The line is truncated at the pressed tile and the tile re-added, so the path now
            // ends where the user pressed and dragging resumes from there.
            pipeLines[colorIdx].ForEach((t) => { t.UnColorFloor(); });            //this line is to remove flooring when delete flow.

            DeletePipeThisAndAfter(downT, colorIdx);
            AddPipe(downT, colorIdx);
        }
        
        // Checked after the edit so a double press acts on the freshly truncated line.
        if (DoubleClickTile())
        {
            DoubleClick(downT);
        }

        this.downT = downT;

        if (hint.IsOn(colorIdx))
        {
            hint.Hide(colorIdx);
        }

        if (OnDidDown != null)
        {
            OnDidDown();
        }
    }

    void OnMouseDrag()
    {
        if (tileIndexOnMouse == -1)
        {
            return;
        }

        if (colorIdx == -1)
        {
            return;
        }

        if (downT == null)
        {
            return;
        }

        if (didSmartConnect)
        {
            return;
        }

        Tile currT = TileUtil.GetTile(tileIndexOnMouse);

        // The pointer may not target a hole of another color.
        if(currT.IsHole && currT.ColorIdx != colorIdx)
        {
            return;
        }

        Tile thisT = downT;
        Tile nextT = null;

        // At most six steps per drag event, each moving one tile from the current end toward the
        // pointer tile.
        for (int i = 0; i < 6; i++)
        {
            nextT = TileUtil.GetSmartNextTile(thisT, currT);

            // If the pointer is already on a tile of this color's pipe, the line jumps straight
            // back to it; DragTo truncates everything after it.
            if(currT.pipeColorIdx == thisT.ColorIdx)
            {
                nextT = currT;

                DragTo(nextT);

                thisT = nextT;
                downT = thisT;

                break;
            }

            if (!CanAddPipe(thisT, nextT))
            {
                break;
            }

            // A line holding both holes ends on its end hole, and AddPipe refuses to extend past
            // it; so the line steps back to the tile before that hole and detours sideways, first
            // toward the pointer and otherwise along the other axis, skipping holes.
            if (IsConnectedBothHole(colorIdx))                                                      
            {
                Tile anotherHoleT = pipeLines[colorIdx][pipeLines[colorIdx].Count - 2];
                Tile avoidHoleT = TileUtil.GetNextNearTile(anotherHoleT, currT);
                Tile orthogonalTargetT = TileUtil.GetNextnearTileFromAnotherAxis(anotherHoleT, currT);
                Tile insertT = CanAddPipe(anotherHoleT, avoidHoleT, true) ? avoidHoleT: CanAddPipe(anotherHoleT, orthogonalTargetT, true) ? orthogonalTargetT : null;

                if(insertT == null)
                {
                    break;
                }

                DragTo(anotherHoleT);
                DragTo(insertT);
                nextT = insertT;
            }
            else
            {
                DragTo(nextT);
            }

            thisT = nextT;

            // Reaching this color's own hole ends the line, so stepping stops there.
            if (nextT.IsHole && nextT.ColorIdx == colorIdx)
            {
                break;
            }

            if (thisT == currT)
            {
                break;
            }
        }

        downT = thisT;
        didCompleteOneLine = false;

        // If the drag has backed off every tile of the invaded region, the cut tails are returned
        // to their colors.
        if (StepOutInvaded)
        {
            RestoreStandingByPipes();
        }

        if (OnDidDrag != null)
        {
            OnDidDrag();
        }
    }

    void OnMouseUp()
    {
        if(colorIdx == -1)
        {
            return;
        }        

        // A null snapshot means the press was already consumed, for example by a double-press
        // auto-completion, so there is nothing to commit.
        if (standingSavedLines == null)
        {
            return;
        }

        if (didCompleteOneLine)
        {
            didCompleteOneLine = false;
            return;
        }
        
        if (MovedDifferent)
        {
            // The count is compared before SaveUndo updates savedColorIdx; for example red then
            // red again is one move, and switching to blue makes it two.
            if(savedColorIdx != standSaveColorIdx)
            {
                moveCount += 1;
            }

            SaveUndo();
        }

        // Releasing next to the matching empty hole snaps the line onto it.
        if (StopNearHole())
        {
            ConnectHole();
        }

        // Any tail still cut at release stays removed from its color.
        CancleAllStandingBy();

        pipeLines.ForEach((pipeLine) => {
            if (pipeLine.Count > 1)
            {
                pipeLine.ForEach((t) => { t.ColorFloor(); });
            }
        });

        if (triggerJumpUndo)
        {
            triggerJumpUndo = false;
            undoBtnJump.Do();
        }

        // Every color is joined but some tile has no floor color, so empty tiles flash and the
        // undo button animates; the event is invoked without a null check.
        if (AllHoleConnectedButNotCleared())
        {
            ShineEmptyTiles(0);
            OnAllHoleConnectedButNotCleared();

			string levelName = PlaySceneHandler.CurrentPack.name + "_" + PlaySceneHandler.levelIdx;
			DWATTHelper.logEvent("AllHoleConnectedButNotCleared", new object[] {levelName});

            undoBtnJump.Do();
        }

        // activateAnyTile is set only by DragTo, so the connect sound plays only when this release
        // added tiles.
        if (IsConnectedBothHole(colorIdx) && activateAnyTile)
        {            
            BMSoundHelper.Play("connect", false);

            ShineTiles(colorIdx);

            activateAnyTile = false;
        }

        if(OnDidUp != null && this.downT != null)
        {
            OnDidUp();
        }

        downT = null;
    }

    /// <summary>
    /// Duplicate tiles are ignored, and a line of two or more tiles ending on a hole is closed; a
    /// line holding only its start hole can still grow.
    /// </summary>
    void AddPipe(Tile tile, int _colorIdx)
    {
        if (pipeLines[_colorIdx].Contains(tile))
        {
            return;
        }

        if (pipeLines[_colorIdx].Count > 1)
        {
            if (pipeLines[_colorIdx][pipeLines[_colorIdx].Count - 1].IsHole)
            {
                return;
            }
        }

        pipeLines[_colorIdx].Add(tile);

        RefreshPipes(_colorIdx);
    }

    /// <summary>
    /// Splits the line at the tile and returns the tail; for [A,B,C,D] and C (index 2) the line
    /// becomes [A,B] and [C,D] is returned.
    /// </summary>
    List<Tile> DeletePipeThisAndAfter(Tile tile, int _colorIdx)
    {
        int index = pipeLines[_colorIdx].IndexOf(tile);
        List<Tile> deleted = pipeLines[_colorIdx].Skip(index);
        pipeLines[_colorIdx] = pipeLines[_colorIdx].Take(index);

        return deleted;
    }

    /// <summary>
    /// Double-press helper that walks from the tile toward the other empty hole of its color, up to
    /// 30 steps, stopping at the first wall, hole of another color or occupied tile.
    /// </summary>
    void GoAcross(Tile thisT)
    {
        Tile target = Board.tileList.First(t => t != thisT && t.holeColorIdx == thisT.ColorIdx && t.IsEmpty);

        if (target == null)
        {
            return;
        }

        for (int i = 0; i < 30; i++)
        {
            Tile nextT = TileUtil.GetSmartNextTile(thisT, target);

            if (CanAddPipe(thisT, nextT) && nextT.IsEmpty)
            {
                DragTo(nextT);

                thisT = nextT;
            }
            else
            {
                break;
            }
        }
    }

    /// <summary>
    /// Moving onto another color cuts that color; moving onto this color's own pipe truncates back
    /// to that tile before it is re-added at the end.
    /// </summary>
    void DragTo(Tile thisT)
    {
        if (thisT.IsOccupied && thisT.ColorIdx != colorIdx)
        {
            if (hint.IsOn(thisT.ColorIdx))
            {
                hint.Hide(thisT.ColorIdx);
            }

            Invade(thisT);
        }

        if (thisT.IsOccupied && thisT.ColorIdx == colorIdx)
        {
            pipeLines[colorIdx].ForEach((t) => { t.UnColorFloor(); });            //this line is to remove flooring when delete flow.

            DeletePipeThisAndAfter(thisT, colorIdx);
            
            if (hint.IsOn(thisT.ColorIdx))
            {
                hint.Hide(thisT.ColorIdx);
            }
        }

        AddPipe(thisT, colorIdx);
        activateAnyTile = true;
    }

    /// <summary>
    /// Links each tile to its neighbours in path order; for [A,B,C], A gets (null,B), B gets (A,C)
    /// and C gets (B,null), and a single-tile line gets (null,null).
    /// </summary>
    void RefreshPipes(int _colorIdx)
    {
        if (_colorIdx == -1)
        {
            return;
        }

        List<Tile> pipeLine = pipeLines[_colorIdx];

        for (int i = 0; i < pipeLine.Count; i++)
        {
            Tile before = i > 0 ? pipeLine[i - 1] : null;
            Tile after = pipeLine.Count == 1 ? null : pipeLine.Count - 1 == i ? null : pipeLine[i + 1];

            pipeLine[i].Set(before, after, _colorIdx);
        }

        // Tiles still marked with this color but no longer in its list are cleared, which erases
        // removed segments.
        Board.tileList.Where(t => t.pipeColorIdx == _colorIdx && !pipeLine.Contains(t))
            .ForEach(t => t.Set(null, null, -1));

        UnColorFloors(true);
    }

    void RefreshPipeLines()
    {
        for (int i = 0; i < pipeLines.Count; i++)
        {
            RefreshPipes(i);
        }
    }

    /// <summary>
    /// Appends the hole directly, bypassing AddPipe's duplicate and closed-line checks.
    /// </summary>
    void ConnectHole()
    {
        Tile emptyHole = Board.tileList.First(t => t.ColorIdx == colorIdx && t.IsHole && t.IsEmpty);

        pipeLines[colorIdx].Add(emptyHole);
        RefreshPipes(colorIdx);
    }

    /// <summary>
    /// Replaces a color's line with the level's stored flow for that color, first truncating every
    /// line that holds any of its tiles so no tile belongs to two colors.
    /// </summary>
    public void CompletePipeLine(int _colorIdx)
    {
        // Completing counts as a move unless the same color is already active with a real line, or
        // it was the last committed color.
        if(colorIdx != _colorIdx || pipeLines[_colorIdx].Count <= 1)
        {
            if (_colorIdx != savedColorIdx)
            {
                moveCount += 1;
            }           
        }

        colorIdx = _colorIdx;

        byte[][] jagged = AccessOpt.CopyJagged(PlaySceneHandler.CurrentLevel.flows);

        // In daily mode the stored flows are transformed so their tile indices match the board
        // being shown.
        if(PlaySceneHandler.status == PLAYSCENE_STATUS.DAILY)
        {
            jagged = BoardTransformater.GetTransformed(jagged);
        }
        
        List<byte> fullFlow = TileUtil.GetFullFlow(jagged[colorIdx]);

        for (int i = 0; i < pipeLines.Count; i++)
        {
            for (int j = 0; j < fullFlow.Count; j++)
            {
                Tile flowTile = TileUtil.GetTile(fullFlow[j]);

                if (pipeLines[i].Contains(flowTile))
                {
                    pipeLines[_colorIdx].ForEach(t => t.UnColorFloor());
                    DeletePipeThisAndAfter(flowTile, i);
                }
            }
        }

        pipeLines[_colorIdx].Clear();
        fullFlow.ByteToInt().ForEach(i => { pipeLines[_colorIdx].Add(TileUtil.GetTile(i)); });

        RefreshPipes(_colorIdx);

        ShineTiles(_colorIdx);

        ColorFloors();

        // Tells the next release to skip its undo and move bookkeeping, because this completion
        // already refreshed everything.
        didCompleteOneLine = true;

        if(OnDidUp != null)
        {
            OnDidUp();
        }
    }

    void Invade(Tile invadedT)
    {
        triggerJumpUndo = true;

        if (invadedT.ColorIdx != invadedColorIdx)
        {
            BMSoundHelper.Play("disconnect", false);
            invadedColorIdx = invadedT.ColorIdx;
        }

        // Tiles cut earlier in this drag are appended to the newly invaded color's line before it
        // is cut again.
        if (standingByList.Count > 0)
        {
            standingByList.ForEach(t => { pipeLines[invadedT.ColorIdx].Add(t); });
        }

        standingByList = DeletePipeThisAndAfter(invadedT, invadedT.ColorIdx);
        // The new tail is marked standing by and its drawn links are cleared, but the tiles are
        // kept for a possible restore.
        standingByList.Where(t => !t.isStandingBy).ForEach(t => t.BeStandingBy());
        standingByList.ForEach(t => t.Set(null, null, -1));
    }

    void RestoreStandingByPipes()
    {
        triggerJumpUndo = false;

        invadedColorIdx = -1;

        standingByList.ForEach(t => {
            t.RestoreStandingBy();
            pipeLines[t.ColorIdx].Add(t);
        });

        standingByList.Clear();
    }

    /// <summary>
    /// Makes the cuts permanent: standing-by tiles of other colors are cleared and every tile
    /// leaves standing-by state.
    /// </summary>
    void CancleAllStandingBy()
    {
        List<Tile> standingByTiles = Board.tileList.Where(t => t.isStandingBy);

        standingByTiles.ForEach(t => {
            
            if(t.ColorIdx != colorIdx)
            {
                t.Set(null, null, -1);
            }

            t.CancleStandingBy();
        });

        standingByList.Clear();
        UnColorFloors(false);
    }

    /// <summary>
    /// Single-level undo: after restoring, the saved lines are emptied and canUndo is turned off
    /// until the next committed move.
    /// </summary>
    void RestoreUndo()
    {
        pipeLines = TileUtil.CopyPipeLines(savedPipeLines);
        colorIdx = savedColorIdx;

        if(pipeLines[colorIdx].Count <= 1)
        {
            savedColorIdx = prevSavedColorIdx;
        }

        moveCount = savedMoveCount;

        savedPipeLines.ForEach(p => { p.Clear(); });
        savedMoveCount = 0;

        RefreshPipeLines();
        
        activateAnyTile = false;
        canUndo = false;

        PlaySceneHandler.Instance.playSceneUI.RefreshOnMove();

        ColorFloors();
    }

    void SaveTempUndo()
    {
        standingSavedLines = TileUtil.CopyPipeLines(pipeLines);
        standSaveMoveCount = moveCount;
        standSaveColorIdx = colorIdx;
    }

    /// <summary>
    /// Promotes the press-time snapshot into the committed undo slot and empties the temporary one,
    /// so a further release without a new press returns early.
    /// </summary>
    void SaveUndo()
    {
        if(savedPipeLines != null)
        {
            prevSavedColorIdx = savedColorIdx;
            savedColorIdx = standSaveColorIdx;
        }

        savedPipeLines = TileUtil.CopyPipeLines(standingSavedLines);
        savedMoveCount = standSaveMoveCount;

        standingSavedLines = null;
        standSaveColorIdx = -1;
        standSaveMoveCount = 0;

        canUndo = true;
    }

    /// <summary>
    /// Empty saved lines, one per flow, so Undo never sees a null savedPipeLines after
    /// initialization.
    /// </summary>
    void ResetUndo()
    {
        int flowCount = PlaySceneHandler.CurrentLevel.flows.Length;

        savedPipeLines = new List<List<Tile>>();
        for (int i = 0; i < flowCount; i++)
        {
            savedPipeLines.Add(new List<Tile>());
        }

        savedMoveCount = 0;
        savedColorIdx = -1;
        canUndo = false;
    }

    /// <summary>
    /// Two presses less than 0.25 seconds apart count as a double press; for presses at 10.0 and
    /// 10.2 the gap is 0.2, so it returns true. The time is updated on every call.
    /// </summary>
    bool DoubleClickTile()
    {
        float diff = Time.time - prevClickTime;

        prevClickTime = Time.time;

        return diff < 0.25f;
    }

    /// <summary>
    /// Auto-completes the line when it is the only unsolved color; otherwise, if smart connecting
    /// is on, it runs toward the other hole and blocks drags until the next press.
    /// </summary>
    void DoubleClick(Tile thisT)
    {
        if (RemainLastPipeLine())
        {
            this.standingSavedLines = null;
            CompletePipeLine(thisT.ColorIdx);
        }
        else if (smartConnect)
        {
            GoAcross(thisT);
            didSmartConnect = true;
        }
    }

    void ColorFloors()
    {
        pipeLines.ForEach((pipeLine) => {
            if (pipeLine.Count > 1)
            {
                pipeLine.ForEach((t) => { t.ColorFloor(); });
            }
        });
    }

    /// <summary>
    /// Clears floor color on empty tiles, optionally keeping it on tiles that are standing by so a
    /// cut can still be restored visibly.
    /// </summary>
    void UnColorFloors(bool exceptStandingBy)
    {
        Board.tileList.Where(t => t.IsEmpty && !(exceptStandingBy && t.isStandingBy))
            .ForEach(t => t.UnColorFloor());
    }

    void ShineEmptyTiles(int _colorIdx)
    {
        // Any running flash is stopped first so repeated calls do not stack; nothing starts while
        // the instances object is inactive.
        this.StopCoroutine("CoShineEmptyTiles");
        
        if (!instances.activeInHierarchy)
        {
            return;
        }

        this.StartCoroutine("CoShineEmptyTiles", _colorIdx);
    }

    void ShineTiles(int _colorIdx)
    {
        this.StopCoroutine("CoShineTiles");

        if (!instances.activeInHierarchy)
        {
            return;
        }

        this.StartCoroutine("CoShineTiles", _colorIdx);
    }

    /// <summary>
    /// Nothing is yielded inside the loop, so every empty tile flashes in the same frame.
    /// </summary>
    IEnumerator CoShineEmptyTiles(int _colorIdx)
    {
        for (int i = 0; i < Board.tileList.Count; ++i)
        {
            Tile t = Board.tileList[i];

            if (!instances.activeInHierarchy)
            {
                yield break;
            }

            if (!t.IsEmpty)
            {
                continue;
            }

            t.ShineEmptyCover();
        }
    }

    IEnumerator CoShineTiles(int _colorIdx)
    {
        List<Tile> pipeList = pipeLines[_colorIdx];

        for (int i = 0; i < pipeList.Count; ++i)
        {
            if (!instances.activeInHierarchy)
            {
                yield break;
            }

            pipeList[i].ShineCover();

            // Flashes tiles in path order, 0.03 seconds apart; a ten-tile line takes about 0.3
            // seconds.
            yield return new WaitForSeconds(0.03f);
        }

        yield return new WaitForSeconds(1);
    }

    void PrintPipeLines(string prefix, List<List<Tile>> list)
    {
        string s = prefix + "\n";
        for (int line = 0; line < list.Count; ++line)
        {
            s += "colorIdx : " + line + "\t";
            foreach (Tile tile in list[line])
            {
                s += tile.index;
                s += " ";
            }
            s += "\n";
        }

        Debug.Log(s);
    }

    /// <summary>
    /// Counts the lines that match some stored flow tile for tile; with 5 flows it is true when
    /// exactly 4 lines match, and false when all 5 do.
    /// </summary>
    bool RemainLastPipeLine()
    {
        byte[][] jagged = AccessOpt.CopyJagged(PlaySceneHandler.CurrentLevel.flows);

        if(PlaySceneHandler.status == PLAYSCENE_STATUS.DAILY)
        {
            jagged = BoardTransformater.GetTransformed(jagged);
        }

        int flowCount = 0;

        for (int i = 0; i < pipeLines.Count; i++)
        {
            if (i == jagged.Length)
            {
                break;
            }

            for (int j = 0; j < jagged.Length; j++)
            { 

                List<Tile> flowTileList = new List<Tile>();

                TileUtil.GetFullFlow(jagged[j])
                    .ByteToInt().ForEach(idx => { flowTileList.Add(TileUtil.GetTile(idx)); });

                if (flowTileList.IsSameList(pipeLines[i]))
                {
                    flowCount += 1;
                    break;
                }

            }
        }

        return flowCount == (jagged.Length - 1);
    }

    /// <summary>
    /// A step is refused when it does not move, enters another color's hole, crosses a wall, or,
    /// with avoidHole set, lands on any hole.
    /// </summary>
    bool CanAddPipe(Tile thisT, Tile nextT, bool avoidHole = false)
    {
        if (nextT == null)
        {
            return false;
        }

        if (nextT == thisT)
        {
            return false;
        }

        if (nextT.IsHole && nextT.ColorIdx != colorIdx)
        {
            return false;
        }

        if (TileUtil.BlockedByWall(thisT, nextT))
        {
            return false;
        }
        
        if (avoidHole && nextT.IsHole)
        {
            return false;
        }

        return true;
    }

    bool IsConnectedBothHole(int _colorIdx)
    {
        return pipeLines[_colorIdx].Where(t => t.IsHole).Count == 2;
    }

    bool AllHoleConnectedButNotCleared()
    {
        for(int i = 0; i < pipeLines.Count; ++i)
        {
            if (!IsConnectedBothHole(i))
            {
                return false;
            }
        }

        // All colors joined yet at least one tile without floor color means the board is not
        // cleared.
        return Board.tileList.Any(t => !t.IsFloorColored);
    }

    /// <summary>
    /// True only when this release added tiles, the line ends on a filled non-hole tile, and that
    /// tile is next to this color's empty hole with no wall between them.
    /// </summary>
    bool StopNearHole()
    {
        if (!activateAnyTile)
        {
            return false;
        }

        if (pipeLines[colorIdx].Count < 2)
        {
            return false;
        }

        Tile regardAsDownT = pipeLines[colorIdx].Last(t => true);

        if (regardAsDownT.IsEmpty)
        {
            return false;
        }

        if (regardAsDownT.IsHole)
        {
            return false;
        }

        Tile emptyHole = Board.tileList.First(t => t.ColorIdx == colorIdx && t.IsHole && t.IsEmpty);

        if(emptyHole == null)
        {
            return false;
        }

        if (TileUtil.BlockedByWall(regardAsDownT, emptyHole))
        {
            return false;
        }

        return TileUtil.IsNearBy(regardAsDownT.index, emptyHole.index);
    }

    /// <summary>
    /// True when the active color's line differs from the press-time snapshot, which decides
    /// whether the release counts as a move.
    /// </summary>
    bool MovedDifferent
    {
        get
        {
            return standingSavedLines != null && !TileUtil.IsSameTileList(standingSavedLines[colorIdx], pipeLines[colorIdx]);
        }
    }

    /// <summary>
    /// True when cut tiles exist but none of them is in the active line any more.
    /// </summary>
    bool StepOutInvaded => standingByList.Count > 0 && pipeLines[colorIdx].All(t => !t.isStandingBy);

    bool didCompleteOneLine = false;
}
