/*
 * Draws one cell of a pipe path. From the indexes of the previous, current and next cells, it
 * picks and rotates a straight, bent or end piece, shows ring markers by the direction of travel,
 * and sizes the cell's box collider. Set caches the last three indexes and SetColor caches the
 * color, so repeated calls with unchanged input do nothing, and Reset clears those caches. Reset,
 * Clear and Set may each be the first to need the collider, so each fetches it from the tile on
 * demand.
 */
using UnityEngine;

public class Pipe : MonoBehaviour {

	[SerializeField]
	private GameObject straight;

	[SerializeField]
	private GameObject bent;

	[SerializeField]
	private GameObject end;

	[SerializeField]
	private GameObject hole;

	[SerializeField]
	private tk2dSprite straight_sprite;

	[SerializeField]
	private tk2dSprite end_sprite;

	[SerializeField]
	private tk2dSprite end_ring_in_sprite;

	[SerializeField]
	private tk2dSprite end_ring_out_sprite;

	[SerializeField]
	private tk2dSprite bent_sprite;

	[SerializeField]
	private tk2dSprite bent_ring_sprite;

	[SerializeField]
	private tk2dSprite bent_ring_sprite1;

	[SerializeField]
	private tk2dSprite bent_ring_sprite2;

	[SerializeField]
	private tk2dSprite bent_ring_sprite3;

	[SerializeField]
	private tk2dSprite hole_sprite;

	[SerializeField]
	private GameObject endRingIn;

	[SerializeField]
	private GameObject endRingOut;

	[SerializeField]
	private GameObject bentRingIn_from;

	[SerializeField]
	private GameObject bentRingIn_to;

	[SerializeField]
	private GameObject bentRingOut_from;

	[SerializeField]
	private GameObject bentRingOut_to;

	[SerializeField]
	private GameObject tile;
	/// <summary>
	/// Fetched lazily from tile. Its size is 2 by 2 for a full cell and shrinks to 2 by 1 or 1 by 2
	/// along a straight or end piece.
	/// </summary>
	private BoxCollider tileCollider;

	/// <summary>
	/// A value of -1 in any of these means nothing is cached. For the prevIdx and nextIdx passed to
	/// Set, -1 also means there is no neighbour on that side.
	/// </summary>
	private int colorIdx = -1;
	private int prevIdx = -1;
	private int thisIdx = -1;
	private int nextIdx = -1;

	/// <summary>
	/// All indexes are cleared, so the next Set redraws whatever it is given.
	/// </summary>
	public void Reset()
	{
		colorIdx = -1;
		prevIdx = -1;
		thisIdx = -1;
		nextIdx = -1;

		if (tileCollider == null) {
			tileCollider = tile.GetComponent<BoxCollider>();
		}

		tileCollider.size = Vector3.one * 2f;
	}

	public void Clear()
	{
		// Only the pieces are hidden and the cached indexes stay, so a following Set with the same
		// three indexes returns early and leaves them hidden until Reset or new indexes.
		straight.SetActive(false);
		bent.SetActive(false);
		end.SetActive(false);
		hole.SetActive(false);

		if (tileCollider == null) {
			tileCollider = tile.GetComponent<BoxCollider>();
		}
		tileCollider.size = Vector3.one * 2f;
	}

	public void SetHole(bool isHole, int holeColorIdx)
	{
		hole.SetActive(isHole);
		if (isHole)
		{
			// The sprite name is only updated when the hole is shown, and holeColorIdx must be a
			// valid index into hole_spriteNames.
			hole_sprite.spriteName = CommonData.hole_spriteNames[holeColorIdx];
		}
	}

	public void SetColor(int _colorIdx)
	{
		// A value of -1 leaves the current color in place, and repeating the current index skips
		// all the sprite lookups.
		if (colorIdx == _colorIdx || _colorIdx == -1) return;
		colorIdx = _colorIdx;

		straight_sprite.spriteName = CommonData.straight_spriteNames[colorIdx];
		bent_sprite.spriteName = CommonData.bent_spriteNames[colorIdx];
		end_sprite.spriteName = CommonData.end_spriteNames[colorIdx];
		// Every ring, on end and bent pieces alike, uses the same ring sprite name for the color.
		end_ring_in_sprite.spriteName = CommonData.ring_spriteNames[colorIdx];
		end_ring_out_sprite.spriteName = CommonData.ring_spriteNames[colorIdx];
		bent_ring_sprite.spriteName = CommonData.ring_spriteNames[colorIdx];
		bent_ring_sprite1.spriteName = CommonData.ring_spriteNames[colorIdx];
		bent_ring_sprite2.spriteName = CommonData.ring_spriteNames[colorIdx];
		bent_ring_sprite3.spriteName = CommonData.ring_spriteNames[colorIdx];
	}

	/// <summary>
	/// 직선, 곡선, 끝 회전 및 ring아이콘 표시
	/// </summary>
	public void Set(int _prevIdx, int _thisIdx, int _nextIdx)
	{
		if (prevIdx == _prevIdx && nextIdx == _nextIdx && thisIdx == _thisIdx)
		{
			return;
		}
		prevIdx = _prevIdx;
		nextIdx = _nextIdx;
		thisIdx = _thisIdx;



		// A -1 neighbour becomes DIR.NULL. A piece is straight when the step into this cell and
		// the step out of it share a direction, and bent when they differ.
		DIR prevDir = prevIdx == -1 ? DIR.NULL : TileUtil.GetDir(prevIdx, thisIdx);
		DIR nextDir = nextIdx == -1 ? DIR.NULL : TileUtil.GetDir(thisIdx, nextIdx);
		bool bothExist = prevDir != DIR.NULL && nextDir != DIR.NULL;
		bool isStraight = bothExist && prevDir == nextDir;
		bool isBent = bothExist && !isStraight;

		bool isOnlyNextExists = prevDir == DIR.NULL && nextDir != DIR.NULL;
		bool isOnlyPrevExists = prevDir != DIR.NULL && nextDir == DIR.NULL;
		end.SetActive(isOnlyNextExists || isOnlyPrevExists);
		straight.SetActive(isStraight);
		bent.SetActive(isBent);

		Vector3 angleVector = GetAngleVector(prevDir);
		// An end with only a next cell is flipped vertically and turned by nextDir. With only a
		// previous cell it keeps normal scale and the prevDir angle.
		end.transform.localScale = new Vector3(1, isOnlyNextExists ? -1 : 1, 1);
		end.transform.localRotation = Quaternion.Euler(angleVector);
		if (isOnlyNextExists)
		{
			end.transform.localRotation = Quaternion.Euler(GetAngleVector(nextDir));
		}

		if (isOnlyNextExists || isOnlyPrevExists)
		{
			// The ring in/out choice depends on whether the line runs toward higher or lower cell
			// indexes, from the one neighbour there is, as on a bent piece.
			endRingIn.SetActive(isOnlyNextExists ? _nextIdx - _thisIdx > 0 : _thisIdx - _prevIdx > 0);
			endRingOut.SetActive(isOnlyNextExists ? _nextIdx - _thisIdx < 0 : _thisIdx - _prevIdx < 0);
		}

		if (isBent)
		{
			// Each ring follows the sign of its own step. Example: prev 5, this 6, next 14 gives
			// steps of 1 and 8, so both in rings show and both out rings hide.
			bentRingIn_from.SetActive(_thisIdx - _prevIdx > 0);
			bentRingIn_to.SetActive(_nextIdx - _thisIdx > 0);
			bentRingOut_from.SetActive(_thisIdx - _prevIdx < 0);
			bentRingOut_to.SetActive(_nextIdx - _thisIdx < 0);
		}

		straight.transform.localRotation = Quaternion.Euler(angleVector);
		bent.transform.localRotation = Quaternion.Euler(angleVector);

		// The bent piece is mirrored on x when TileUtil.IsLeftHand returns true for the two
		// directions, and it is always flipped on y.
		bool isLeftHand = TileUtil.IsLeftHand(prevDir, nextDir);
		bent.transform.localScale = new Vector3(isLeftHand ? -1 : 1, -1, 1);

		if (tileCollider == null) {
			tileCollider = tile.GetComponent<BoxCollider>();
		}

		// The collider starts as a full cell, and only straight and end pieces narrow it, so bent
		// and empty cells keep 2 by 2.
		tileCollider.size = Vector3.one * 2f;

		if (isStraight || isOnlyNextExists) {
			// Indexes exactly one apart count as horizontal. Example: this 6 and next 7 gives 2 by
			// 1, while next 14 gives 1 by 2. A straight piece checks only the outgoing step, which
			// shares its direction with the incoming one.
			bool isHorizontal = Mathf.Abs(_nextIdx - _thisIdx) == 1;
			tileCollider.size = new Vector3(isHorizontal ? 2 : 1, isHorizontal ? 1 : 2, 1);
		}
		else if (isOnlyPrevExists) {
			bool isHorizontal = Mathf.Abs(_thisIdx - _prevIdx) == 1;
			tileCollider.size = new Vector3(isHorizontal ? 2 : 1, isHorizontal ? 1 : 2, 1);
		}
	}

	/// <summary>
	/// Maps a direction to a z rotation: DOWN 0, RIGHT 90, UP 180, LEFT -90. DIR.NULL and any other
	/// value give no rotation.
	/// </summary>
	private Vector3 GetAngleVector(DIR direction)
	{
		switch (direction)
		{
			case DIR.DOWN:
				return new Vector3(0, 0, 0);
			case DIR.RIGHT:
				return new Vector3(0, 0, 90);
			case DIR.UP:
				return new Vector3(0, 0, 180);
			case DIR.LEFT:
				return new Vector3(0, 0, -90);
			default:
				return Vector3.zero;
		}
	}

}
