/*
 * Project-wide enums and delegate types shared across the game. Most enums are plain ordinals
 * starting at zero. tk2dTileFlags is a bit-flag set whose members sit in bits 24 to 26, so they
 * can be combined. The Callback delegates take zero to three generic arguments. MessengerMode
 * distinguishes requiring a listener from not requiring one.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;

namespace SeltaVex {
	public enum LineOffset : int { Centered, Inner, Outer }
}

public enum DIRECTION : int { NONE, UP, DOWN, LEFT, RIGHT, RANDOM}

public enum STRETCH_SIDE : int { VIRTICAL, HORIZONTAL, BOTH }

public enum PAGE_ICON_ALIGN : int { DISABLE, TOP, BOTTOM }

public enum PLAYSCENE_STATUS : int { DEFAULT, TUTORIAL, DAILY, EDITOR, TRIAL }

public enum CP_State : int { HIDE, SHOW }

public enum CP_Mode : int { ROLLING, LINEUP }

public enum PACK_COLOR : int { blue, brown, yellow, pink, purple, red }

// save data set index
public enum PACK_SAVE_DATASET : int { NONE, A, B }

// Message Box Buttton count
public enum NOTICE_POPUP_BUTTONCOUNT : int { ONE_BUTTON, TWO_BOTTON }

public enum TURN_DIR { STRAIGHT, LEFT, RIGHT, BACK, NULL }

public enum PACKLOCKPOPUP_FROM{ PACKAGESCENE, TRIAL1, TRIAL2}


/// <summary>
/// With Flags, members combine by OR: FlipX | Rot90 gives 0x05000000, and None (0) means no flag is
/// set.
/// </summary>
[System.Flags]
public enum tk2dTileFlags
{
	None = 0,
	FlipX = 0x01000000,
	FlipY = 0x02000000,
	Rot90 = 0x04000000
}


public enum RECYCLE_STATE : int { ABANDONED, PREPARED, OCCUPIED }



/// <summary>
/// Delegates
/// </summary>
/// 
public delegate void Callback();
/// <summary>
/// Overloads by generic arity, so Callback, Callback&lt;T&gt; and so on can coexist under one name.
/// </summary>
public delegate void Callback<T>(T arg1);
public delegate void Callback<T, U>(T arg1, U arg2);
public delegate void Callback<T, U, V>(T arg1, U arg2, V arg3);

/// <summary>
/// Enums
/// </summary>
/// 

public enum MessengerMode
{
	DONT_REQUIRE_LISTENER,
	REQUIRE_LISTENER,
}

/// <summary>
/// 각 피스 타입에 대한 열거형
/// </summary>
public enum EPiece { DEFAULT, HORIZONAL, VERTICAL, DOT, UP_LEFT, UP_RIGHT, DOWN_RIGHT }

/// <summary>
/// MAX_LOCALE has value 5, equal to the number of locales listed before it.
/// </summary>
public enum LocaleType : int { EN, SE, DK, NO, DE, MAX_LOCALE }
