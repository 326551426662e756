/*
 * Maps each flow number to one colour and to sprite names: tileColor and the five sprite-name
 * arrays run in parallel, each 20 long, so one index picks a flow's colour and all its sprites.
 */
using System;
using UnityEngine;

/// <summary>
/// Per flow colour (index = flow number): the colour and the sprite names of the hole, pipe and ring.
/// </summary>
public static class CommonData
{
	/// <summary>
	/// Must stay above the sprite-name fields: static initializers run in textual order, so Names
	/// would otherwise read a null array.
	/// </summary>
	static readonly string[] names = {
		"red", "green", "blue", "yellow", "orange", "cyan", "magenta", "maroon", "purple",
		"white", "grey", "lime", "tan", "navy", "teal", "pink", "brown", "olive", "sky", "gold"
	};

	public static Color[] tileColor = {
		new Color(0.93f, 0.11f, 0.14f), new Color(0.00f, 0.55f, 0.16f), new Color(0.10f, 0.27f, 0.95f),
		new Color(0.93f, 0.93f, 0.00f), new Color(0.98f, 0.54f, 0.00f), new Color(0.00f, 1.00f, 1.00f),
		new Color(1.00f, 0.00f, 1.00f), new Color(0.59f, 0.20f, 0.20f), new Color(0.50f, 0.00f, 0.50f),
		new Color(1.00f, 1.00f, 1.00f), new Color(0.65f, 0.65f, 0.65f), new Color(0.00f, 1.00f, 0.00f),
		new Color(0.74f, 0.71f, 0.42f), new Color(0.00f, 0.00f, 0.55f), new Color(0.00f, 0.50f, 0.50f),
		new Color(1.00f, 0.60f, 0.80f), new Color(0.55f, 0.35f, 0.17f), new Color(0.50f, 0.50f, 0.00f),
		new Color(0.53f, 0.81f, 0.98f), new Color(1.00f, 0.84f, 0.00f)
	};

	/// <summary>
	/// Example: flow 2 has names[2] "blue", so hole_spriteNames[2] is "hole_blue".
	/// </summary>
	public static string[] hole_spriteNames = Names("hole_");
	public static string[] straight_spriteNames = Names("pipe_straight_");
	public static string[] bent_spriteNames = Names("pipe_bent_");
	public static string[] end_spriteNames = Names("pipe_end_");
	public static string[] ring_spriteNames = Names("ring_");

	static string[] Names(string prefix)
	{
		return Array.ConvertAll(names, n => prefix + n);
	}
}
