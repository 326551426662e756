// Stand-in for Unity's Color32: RGBA with byte channels.
namespace UnityEngine
{
	public struct Color32
	{
		public byte r, g, b, a;
		public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		static byte B(float f) => (byte)Mathf.RoundToInt(Mathf.Clamp01(f) * 255);
		public static implicit operator Color32(Color c) => new Color32(B(c.r), B(c.g), B(c.b), B(c.a));
		/// <summary>
		/// Text is hex such as #FF8000, with alpha only when not 255; Unity's Color32 prints
		/// RGBA(r, g, b, a).
		/// </summary>
		public override string ToString() => $"#{r:X2}{g:X2}{b:X2}" + (a == 255 ? "" : $"{a:X2}");
	}
}
