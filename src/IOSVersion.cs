using System.Runtime.InteropServices;
using System;
using AOT;

public static class IOSVersion {

	#if UNITY_EDITOR || !UNITY_IPHONE
	public static string bundleVersion { get { return null; } }
	public static string bundleShortVersionString { get { return null; } }
	#else

	delegate void StringCallback (IntPtr str);

	// Native code can call back only into a static method marked for it, so the result goes
	// through this field.
	static string result;

	[MonoPInvokeCallback (typeof (StringCallback))]
	static void OnString (IntPtr str) {
		result = System.Runtime.InteropServices.Marshal.PtrToStringAuto (str);
	}

	public static string bundleVersion {
		get {
			result = null;
			_GetVersion (OnString);
			return result;
		}
	}

	public static string bundleShortVersionString {
		get {
			result = null;
			_GetShortVersionString (OnString);
			return result;
		}
	}

	[DllImport( "__Internal", CharSet=CharSet.Ansi )]
	static extern void _GetVersion (StringCallback stringCallback);

	[DllImport( "__Internal", CharSet=CharSet.Ansi )]
	static extern void _GetShortVersionString (StringCallback stringCallback);

	#endif
}
