using System;
using UnityEngine;

public static class OGGameUtil
{
	/// <summary>
	/// "RRGGBB" or "RRGGBBAA"; the alpha is 1 when it is left out.
	/// </summary>
	public static Color HexToColor(string hex)
	{
		float Channel(int index) => Convert.ToInt32(hex.Substring(index * 2, 2), 16) / 255f;
		return new Color(Channel(0), Channel(1), Channel(2), hex.Length == 8 ? Channel(3) : 1f);
	}
}
