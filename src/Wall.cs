/*
 * Shows a tile's up and right wall pieces and the snail pieces where walls meet, reading wall
 * flags from the tile and from neighbours found through GetNear. Refresh stores the tile that the
 * snail properties read. HasRightDownSnail also reads another tile's wall, so that wall must have
 * been refreshed first.
 */
using UnityEngine;

public class Wall : MonoBehaviour {
    [SerializeField] private GameObject wall_up;
    [SerializeField] private GameObject wall_right;
    [SerializeField] private GameObject snail_up;
    [SerializeField] private GameObject snail_right;
    [SerializeField] private GameObject snail_rightDown;

    private Tile thisT;
    
    public void Refresh(Tile _thisT)
    {
        this.thisT = _thisT;
        this.wall_up.SetActive(thisT.hasUpWall);
        this.wall_right.SetActive(thisT.hasRightWall);
        this.snail_up.SetActive(HasUpSnail);
        this.snail_right.SetActive(HasRightSnail);
        this.snail_rightDown.SetActive(HasRightDownSnail);
    }

    public void Clear()
    {
        wall_up.SetActive(false);
        wall_right.SetActive(false);
        snail_up.SetActive(false);
        snail_right.SetActive(false);
        snail_rightDown.SetActive(false);
    }

    bool HasRightSnail
    {
        get
        {
            // Needs a right wall here, plus an up wall on this tile or on its right neighbour.
            if (thisT.hasRightWall == false) return false;
            if (thisT.hasUpWall) return true;
            Tile dirTile = thisT.GetNear(DIR.RIGHT);
            if (dirTile != null && dirTile.hasUpWall) return true;
            return false;
        }
    }

    public bool HasUpSnail
    {
        get
        {
            // Needs an up wall here, plus a right wall on the left neighbour or on the tile above
            // it. A missing left neighbour stops the search.
            if (thisT.hasUpWall == false) return false;
            Tile dirTile = thisT.GetNear(DIR.LEFT);
            if (dirTile != null && dirTile.hasRightWall) return true;
            dirTile = dirTile == null ? null : dirTile.GetNear(DIR.UP);
            if (dirTile != null && dirTile.hasRightWall) return true;
            return false;
        }
    }

    bool HasRightDownSnail
    {
        get
        {
            Tile downTile = thisT.GetNear(DIR.DOWN);
            Tile rightDownTile = downTile == null ? null : downTile.GetNear(DIR.RIGHT);
            if (thisT.hasRightWall && downTile != null && downTile.hasUpWall)
            {
                // A right wall here meeting an up wall below gives the snail, unless the tile
                // below-right has an up wall that shows its own up snail.
                if (rightDownTile != null && rightDownTile.hasUpWall && rightDownTile.wall.HasUpSnail) return false;
                return true;
            }
            return false;
        }
    }
}
