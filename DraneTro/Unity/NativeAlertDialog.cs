/*
 * Shows a modal Android alert with up to three buttons and returns a future that resolves with the
 * button pressed. NativeAlertDialog forwards to AndroidAlertDialog unconditionally, and that class
 * uses Unity's JNI bridge to build an AlertDialog on the current activity's UI thread. Each
 * non-null button label gets its own Java click-listener proxy, and all of them complete the same
 * Completer.
 */
using DraneTro.Async;
using UnityEngine;

namespace DraneTro.Unity
{
	public static class NativeAlertDialog
	{
		public static Future<NativeAlertDialogButton> Show(
			string title, string message,
			string positive = null, string negative = null, string neutral = null)
		{
			return AndroidAlertDialog.Show(title, message, positive, negative, neutral);
		}
	}

	public static class AndroidAlertDialog
	{
		/// <summary>
		/// The onClick name and parameters must match Java's DialogInterface.OnClickListener for
		/// Unity to dispatch to this proxy; each instance reports the fixed button it was made for
		/// and ignores the Java id.
		/// </summary>
		private class ButtonListner : AndroidJavaProxy
		{
			private readonly Completer<NativeAlertDialogButton> m_completer;
			private readonly NativeAlertDialogButton m_button;

			public ButtonListner(Completer<NativeAlertDialogButton> completer, NativeAlertDialogButton button)
				: base("android.content.DialogInterface$OnClickListener")
			{
				m_completer = completer;
				m_button = button;
			}

			public void onClick(AndroidJavaObject dialog, int id)
			{
				m_completer.Complete(m_button);
			}
		}

		public static Future<NativeAlertDialogButton>			Show(string title, string message, string positive, string negative, string neutral)
		{
			var completer = new Completer<NativeAlertDialogButton>();

			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
			// Android dialogs have to be built and shown on the UI thread, so this work is queued
			// there and Show returns the future before the dialog appears.
			activity.Call("runOnUiThread", new AndroidJavaRunnable(() => {

				AndroidJavaObject builder = new AndroidJavaObject("android/app/AlertDialog$Builder", activity);
				builder.Call<AndroidJavaObject>("setTitle", title ?? "");
				builder.Call<AndroidJavaObject>("setMessage", message ?? "");
				// A non-cancelable dialog cannot be dismissed by back or outside touch, so the
				// future completes only through a button; with all three labels null there is no
				// button and it never completes.
				builder.Call<AndroidJavaObject>("setCancelable", false);

				if (positive != null)
				{
					builder.Call<AndroidJavaObject>("setPositiveButton", 
						positive, new ButtonListner(completer, NativeAlertDialogButton.Positive));
				}

				if (negative != null)
				{
					builder.Call<AndroidJavaObject>("setNegativeButton",
						negative, new ButtonListner(completer, NativeAlertDialogButton.Negative));
				}

				if (neutral != null)
				{
					builder.Call<AndroidJavaObject>("setNeutralButton",
						neutral, new ButtonListner(completer, NativeAlertDialogButton.Neutral));
				}

				AndroidJavaObject dialog = builder.Call<AndroidJavaObject>("create");
				dialog.Call("show");
			}));

			return completer.future;
		}
	}
}
