using System.Runtime.InteropServices;
using System;
using AOT;

public static class IOSVersion {

	#if UNITY_EDITOR || !UNITY_IPHONE
	public static string bundleVersion { get { return null; } }
	public static string bundleShortVersionString { get { return null; } }
	#else

	delegate void StringCallback (IntPtr str);

	public static string bundleVersion {
		get {
			string result = null;
			_GetVersion (str => result = System.Runtime.InteropServices.Marshal.PtrToStringAuto (str));
			return result;
		}
	}

	public static string bundleShortVersionString {
		get {
			string result = null;
			_GetShortVersionString (str => result = System.Runtime.InteropServices.Marshal.PtrToStringAuto (str));
			return result;
		}
	}

	[DllImport( "__Internal", CharSet=CharSet.Ansi )]
	static extern void _GetVersion (StringCallback stringCallback);

	[DllImport( "__Internal", CharSet=CharSet.Ansi )]
	static extern void _GetShortVersionString (StringCallback stringCallback);

	#endif
}
