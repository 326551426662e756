/*
 * A board cell that holds its place in a pipe path, its walls, a block flag and the floor and
 * cover sprites drawn over it. Set records the tiles before and after this one on a path and marks
 * the tile changed, and RefreshPipe redraws the pipe only while that mark is set. The standing-by
 * methods save a snapshot of links and color that can later be written back through Set. Cover
 * coroutines run the shine, the blink on an empty tile and the color fill. Mouse enter and exit
 * publish the hovered index to Logic, and a subscribed input event ends the blink.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Tile : BMRecycler
{
	public static bool exitMouse = false;

    [SerializeField] private Pipe pipe;
    [SerializeField] public Frame frame;
    [SerializeField] public Wall wall;
	[SerializeField] private tk2dSprite floor;
	[SerializeField] private tk2dSprite cover;
	[SerializeField] private tk2dSprite bg_blue;
    [SerializeField] private GameObject block;
    [SerializeField] private GameObject hint;

    public int index;
    public bool isStandingBy;
    public bool hasRightWall;
    public bool hasUpWall;
    public bool hasBlock;
    public bool hasRightArtWall;
    public bool hasUpArtWall;

	private Tile prev_standingBy;
	private Tile next_standingBy;

    public int prevIdx_test;
    public int nextIdx_test;

    /// <summary>
    /// prev and next are the tiles before and after this one on a pipe path. Neither set means
    /// empty, exactly one means an end (IsEnded), and both mean a middle tile. A holeColorIdx other
    /// than -1 marks a hole of that color.
    /// </summary>
    private Tile prev;					public bool IsHole { get { return holeColorIdx != -1; } }
	private Tile next;					public bool IsEmpty { get { return prev == null && next == null; } }
    /// <summary>
    /// Set raises this when links or color differ, and RefreshPipe redraws only while it is raised,
    /// lowering it afterwards.
    /// </summary>
    private bool changed;				public bool IsOccupied { get { return prev != null || next != null; } }
                                        public bool IsConnecting { get { return prev != null && next != null; } }
    public int holeColorIdx = -1;		public bool IsEnded { get { return IsOccupied && IsConnecting == false; } }
    /// <summary>
    /// A pipe color overrides the hole color: pipeColorIdx -1 with holeColorIdx 2 gives 2, and
    /// pipeColorIdx 4 gives 4.
    /// </summary>
    public int pipeColorIdx = -1;		public int ColorIdx { get { return pipeColorIdx == -1 ? holeColorIdx : pipeColorIdx; } }

    private Coroutine shine;
	private bool tryBreak;
	/// <summary>
	/// onCoShineEmpty is true while CoShineEmpty runs. tryBreak asks that loop to stop at its next
	/// check, which comes after each half-second wait.
	/// </summary>
	private bool onCoShineEmpty;

	[SerializeField] private float colorSpeed;
	public float shineSpeed = 0.2f;
	public float shineDeg = 0.6f;

	/// <summary>
	/// UnColorFloor sets the alpha to 0 and ColorFloor sets it to 130, so this tells whether a tint
	/// is showing.
	/// </summary>
	public bool IsFloorColored { get { return floor.color.a != 0; } }

	public int pipeColorIdx_standingBy = -1;

	// Pipe(공백 아닌 곳) 눌렀을 때
	void onMouseDown()
	{
		// 눈 깜박 깜박
		if (onCoShineEmpty == true)
		{
			// Every subscribed tile gets the same press, so one press ends the blink on every tile
			// that is blinking.
			tryBreak = true;
		}
	}

	public void Initialize()
    {
		// Removing before adding keeps a single subscription when a reused tile is initialised
		// again.
		InputManagerWithStylusPen.onMouseDown -= onMouseDown;
		InputManagerWithStylusPen.onMouseDown += onMouseDown;
		
		Set(_prev: null, _next: null, _colorIdx: -1);
        frame.Clear();
        frame.Init(this);
        wall.Clear();
        hasBlock = false;
        block.SetActive(false);
		// Set already redrew the pipe and lowered the flag, so it is raised again here to make the
		// final RefreshPipe redraw after SetHole.
		this.changed = true;
		// CancleStandingBy lowers isStandingBy first, so its UnColorFloor call and the one below
		// can clear the tint, which UnColorFloor keeps on standing-by tiles.
		CancleStandingBy();
		UnColorFloor();
		if (shine != null) StopCoroutine(shine);
		cover.color = new UnityEngine.Color(1, 1, 1, 0);
		pipe.SetHole(IsHole, holeColorIdx);
		hint.SetActive(false);
		RefreshPipe();
    }

	/// <summary>
	/// The neighbour on that side, or null past the board's edge or on a block.
	/// </summary>
	public Tile GetNear(DIR dir)
	{
		// With maxX 5, index 7 is x 2, y 1, so RIGHT gives 8 and UP gives 2. UP from index 3 gives
		// y -1, which returns null.
		int x = index % Board.maxX + (dir == DIR.RIGHT ? 1 : dir == DIR.LEFT ? -1 : 0);
		int y = index / Board.maxX + (dir == DIR.DOWN ? 1 : dir == DIR.UP ? -1 : 0);
		if (x < 0 || y < 0 || x >= Board.maxX || y >= Board.maxY) return null;
		return TileUtil.GetTile(x + y * Board.maxX);
	}

    public void RefreshWall()
    {
        wall.Refresh(this);
    }

    public void RefreshFrame()
    {
        frame.Refresh();
    }

    public void RefreshBlock()
    {
        block.SetActive(this.hasBlock);
    }

    public void Set(Tile _prev, Tile _next, int _colorIdx)
    {
        if (this.prev != _prev || this.next != _next || this.pipeColorIdx != _colorIdx)
            this.changed = true;
        this.prev = _prev;
        this.next = _next;
        // These mirror the neighbour indices, with -1 meaning no neighbour on that side.
        this.prevIdx_test = this.prev == null ? -1 : this.prev.index;
        this.nextIdx_test = this.next == null ? -1 : this.next.index;
        pipeColorIdx = _colorIdx;
		
		RefreshPipe();
	}

    public void RefreshPipe()
    {
		if (!this.changed)
			return;
        // On a block tile the flag stays raised, so the pipe is drawn by a later refresh made
        // while hasBlock is false.
        if (hasBlock)
        {
            pipe.Clear();
            return;
        }

		pipe.SetColor(this.ColorIdx);	// 홀(pipeColorIdx == -1)과 파이프(_colorIdx != -1)모두 calorIdx 리턴 때문에 pipe.ConnectTo()로 다 처리

		int prev = (this.prev == null) ? -1 : this.prev.index;
		int next = (this.next == null) ? -1 : this.next.index;

		// Passes the neighbour indices with this tile's own index between them, using -1 for a
		// missing side.
		pipe.Set(prev, index, next);

		this.changed = false;
	}

	#region StandingBy
	// 확인용 Standing By 설정
	// 연결선의 마지막 선택중인 파이프를 제외한 하나 이상의 파이프가 선택중인 상태
	public void BeStandingBy()
    {
		// Snapshot of the current links and color, which RestoreStandingBy writes back through
		// Set.
		this.isStandingBy = true;
		this.pipeColorIdx_standingBy = this.pipeColorIdx;		// StandingBy 처리를 위해 pipeColorIdx 정보를 보존
		this.prev_standingBy = this.prev;
		this.next_standingBy = this.next;
	}

	// StandingBy를 방해하는(팁을 연결한 순간 등) 타일을 일반 타일처럼 취급하고자 원래 정보로 돌아옴
	public void CancleStandingBy()
    {
		this.isStandingBy = false;
		this.pipeColorIdx_standingBy = -1;
		this.prev_standingBy = null;
		this.next_standingBy = null;
		UnColorFloor();
	}

	public void RestoreStandingBy()
    {
        // BeStandingBy() 호출을 통해 저장된 정보를 대입
		
        Set(prev_standingBy, next_standingBy, pipeColorIdx_standingBy);
		// Set runs while the flag is still true. Afterwards only the flag is cleared: the snapshot
		// fields and any floor tint remain.
		this.isStandingBy = false;
	}
	#endregion StandingBy

	public void ColorFloor()
	{
		if (ColorIdx == -1) return;
		UnityEngine.Color32 c = CommonData.tileColor[ColorIdx];
		// Alpha 130 of 255 gives a partly transparent tint in the tile's color.
		floor.color = new UnityEngine.Color32(c.r, c.g, c.b, 130);
	}
	public void UnColorFloor()
	{
		// StandingBy에서 지워선 안됨
		if (this.isStandingBy) return;

		floor.color = new UnityEngine.Color(1, 1, 1, 0);
	}

	public void ShineCover()
	{
		if (shine != null) StopCoroutine(shine);
		// StartCoroutine cannot run on an inactive object, so an inactive tile skips the effect.
		if (!gameObject.activeInHierarchy) return;
		shine = StartCoroutine(CoShine());
	}
	public void ShineEmptyCover()
	{
		if (!gameObject.activeInHierarchy) return;
		// This coroutine is not stored in shine, so StopCoroutine(shine) does not end it; it stops
		// only through tryBreak. A blink already running goes on, its pending break withdrawn,
		// rather than a second one starting beside it that no press could end.
		if (onCoShineEmpty)
		{
			tryBreak = false;
			return;
		}
		StartCoroutine(CoShineEmpty());
	}
	public void ShineColoredCover()
	{
		// Any running shine is stopped even when the tile has no color to shine with.
		if (shine != null) StopCoroutine(shine);
		if (ColorIdx == -1) return;
		if (!gameObject.activeInHierarchy) return;
		shine = StartCoroutine(CoShine(true));
	}
	IEnumerator CoShineEmpty()
	{
		onCoShineEmpty = true;
		UnityEngine.Color cdef = new UnityEngine.Color(33f / 255.0f, 44f / 255.0f, 57f / 255.0f);
		int cnt = 0;
		do
		{
			// Even counts show half-alpha grey and odd counts show cdef, each for 0.5 s. tryBreak
			// is checked only after a wait, so at least one phase always shows.
			if (cnt++ % 2 == 0)
			{
				var color = Color.grey;
				cover.color = new UnityEngine.Color(color.r, color.g, color.b, color.a * 0.5f);
			}
			else
				cover.color = cdef;
			yield return new WaitForSeconds(0.5f);
		} while (tryBreak == false);
		// The cover ends at cdef, and both flags are cleared so the next ShineEmptyCover starts a
		// fresh blink.
		cover.color = cdef;
		onCoShineEmpty = false;
		tryBreak = false;
	}

	// 타일 반짝임
	#region Shine 
	IEnumerator CoShine(bool OnColor = false)
	{
		float alpha = 0;
		if (ColorIdx == -1) yield break;
		UnityEngine.Color color = CommonData.tileColor[ColorIdx];
		// Colored shines fade to the tile color at alpha shineDeg*2, and plain shines fade to
		// white at shineDeg, starting from fully transparent.
		var originColor = OnColor ? new UnityEngine.Color(color.r, color.g, color.b, 0) : new UnityEngine.Color(1, 1, 1, 0);
		var shineColor = OnColor ? new UnityEngine.Color(color.r, color.g, color.b, shineDeg * 2) : new UnityEngine.Color(1, 1, 1, shineDeg);
		// Alpha rises by shineSpeed each frame until it reaches 1, then falls back to 0 or below.
		// With 0.2, each half lasts about five frames.
		while (alpha < 1.0f)
		{
			if (alpha > 1.0f) alpha = 1.0f;
			cover.color = Color.Lerp(originColor, shineColor, alpha);
			alpha += shineSpeed;
			yield return null;
		}
		while (alpha > 0)
		{
			if (alpha < 0) alpha = 0;
			cover.color = Color.Lerp(originColor, shineColor, alpha);
			alpha -= shineSpeed;
			yield return null;
		}
	}
	#endregion Shine

	#region MouseOnOff
	void OnMouseEnter()
	{
		// Hovering a block tile leaves the previously published index in place.
		if (hasBlock) return;
		Logic.tileIndexOnMouse = index;
	}

	void OnMouseExit()
	{
		// Leaving any tile clears the index, block tiles included.
		Logic.tileIndexOnMouse = -1;
	}
	#endregion MouseOnOff
	

    public void ActivateHint(bool active)
    {
        hint.SetActive(active);

    }

    public void ColorCover(Color color)
    {
        if (shine != null)
            StopCoroutine(shine);
        // This coroutine is not stored in shine, so later StopCoroutine(shine) calls leave it
        // running.
        StartCoroutine(CoColorCover(color));
    }

	public void ResetCover()
	{
		cover.color = new Color(0, 0, 0, 0);
		cover.transform.localPosition = new Vector3(0, 0, -0.1f);
	}

	IEnumerator CoColorCover(Color color)
	{
		// The cover moves to z -3 until ResetCover puts it back at -0.1.
		cover.transform.localPosition = new Vector3(0, 0, -3);
		float alpha = 0;
		var newColor = new Color(color.r, color.g, color.b, 0);
		while (alpha < 1.0f)
		{
			// If the tile is deactivated mid-fade, the cover is left partly colored.
			if (gameObject.activeInHierarchy == false) yield break;
			if (alpha > 1.0f) alpha = 1.0f;
			cover.color = Color.Lerp(newColor, color, alpha);
			// Clearing every frame keeps the pipe, floor tint and hint hidden during the fade.
			// Standing-by tiles keep their tint because UnColorFloor skips them.
			pipe.Clear();
			UnColorFloor();
            hint.SetActive(false);
            alpha += shineSpeed;
			yield return null;
		}
		// The loop can stop short of alpha 1, so the exact color is set at the end.
		cover.color = color;
	}
}
