using UnityEngine;


namespace UnityUtility
{
	public static class DeviceHelper
	{
		/// <summary>
		/// Pixels per device point, taking 160 dpi as one pixel per point (Android's baseline
		/// density). Zero when the screen's dpi is unknown.
		/// </summary>
		public static float DevicePointToPixelRatio()
		{
			return Screen.dpi / 160f;
		}
	}
}
