// Stand-in for Unity's Input: a simulated pointer, button and keys; objects with a collider under the pointer get Unity's mouse messages.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		public static bool multiTouchEnabled = true;
		static GameObject pointer, hover, pressed;
		static bool held, wasHeld, down, up;
		static HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), nextKeys = new HashSet<KeyCode>();

		public static Vector3 mousePosition => pointer ? pointer.transform.position : new Vector3(-1, -1, 0);
		public static bool GetMouseButton(int button) => button == 0 && held;
		public static bool GetMouseButtonDown(int button) => button == 0 && down;
		public static bool GetMouseButtonUp(int button) => button == 0 && up;
		public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

		/// <summary>Not Unity's: the pointer moves onto that object (null: nowhere).</summary>
		public static void SimulatePointer(GameObject over) => pointer = over;
		/// <summary>Not Unity's: the (left) button is held or not from the next frame on.</summary>
		public static void SimulateButton(bool isHeld) => held = isHeld;
		/// <summary>Not Unity's: the key goes down in the next frame only.</summary>
		public static void SimulateKeyDown(KeyCode key) => nextKeys.Add(key);

		/// <summary>The enabled collider of the pointed object or of its nearest ancestor having one.</summary>
		internal static Collider ColliderUnderPointer()
		{
			if (!pointer || !pointer.activeInHierarchy) return null;
			for (Transform t = pointer.transform; t != null; t = t.parent)
				foreach (Component c in t.gameObject.components)
					if (c is Collider col && col && col.enabled) return col;
			return null;
		}

		internal static void Clear()
		{
			pointer = hover = pressed = null;
			held = wasHeld = down = up = false;
			keysDown.Clear();
			nextKeys.Clear();
		}

		/// <summary>Start of a frame: button edges, keys, and OnMouseDown/Up/Drag/Enter/Exit/Over in Unity's order.</summary>
		internal static void Frame()
		{
			(keysDown, nextKeys) = (nextKeys, keysDown);
			nextKeys.Clear();
			down = held && !wasHeld;
			up = !held && wasHeld;
			wasHeld = held;
			GameObject hit = ColliderUnderPointer()?.gameObject;
			if (down && hit) { pressed = hit; Engine.Send(hit, "OnMouseDown", null); }
			else if (up && pressed)
			{
				GameObject p = pressed;
				pressed = null;
				if (p) { Engine.Send(p, "OnMouseUp", null); if (p == hit) Engine.Send(p, "OnMouseUpAsButton", null); }
			}
			else if (held && pressed) Engine.Send(pressed, "OnMouseDrag", null);
			if (hit == hover) { if (hit) Engine.Send(hit, "OnMouseOver", null); return; }
			if (hover) Engine.Send(hover, "OnMouseExit", null);
			hover = hit;
			if (hit) { Engine.Send(hit, "OnMouseEnter", null); Engine.Send(hit, "OnMouseOver", null); }
		}
	}
}
