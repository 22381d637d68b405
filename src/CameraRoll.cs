/*
 * Saves encoded image bytes to the Android media gallery through JNI. The bytes are decoded into a
 * bitmap, which is inserted through MediaStore with the content resolver of the application
 * context. The result yields one Unit when a saved path comes back. It errors with
 * InvalidOperationException when no path comes back and in the editor. The input stream is closed
 * as the method returns.
 */
using UnityEngine;
using UnityEngine.Windows;
using UnityEngine.UI;
using UniRx;
using System.IO;
using System;

public class CameraRoll : MonoBehaviour {

  public static CameraRoll current { get; private set; }

  void Awake() {
    current = this;
  }

  public IObservable<Unit> SaveImage(byte[] bytes) {
    if (Application.isEditor) {
      return Observable.Throw<Unit>(new InvalidOperationException());
    }

    var stream = new AndroidJavaObject("java.io.ByteArrayInputStream", bytes);
    using (Disposable.Create(() => stream.Call("close"))) {
      var bitmap = new AndroidJavaClass("android.graphics.BitmapFactory").CallStatic<AndroidJavaObject>("decodeStream", stream);
      var activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
      var context = activity.Call<AndroidJavaObject>("getApplicationContext");
      var contentResolver = context.Call<AndroidJavaObject>("getContentResolver");
      var savedImageFilePath = new AndroidJavaClass("android.provider.MediaStore$Images$Media").CallStatic<string>("insertImage", contentResolver, bitmap, string.Empty, string.Empty);

      if (savedImageFilePath != null) {
        return Observable.Return(Unit.Default);
      } else {
        return Observable.Throw<Unit>(new InvalidOperationException());
      }
    }
  }
}
