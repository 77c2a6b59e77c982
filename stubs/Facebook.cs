// Stand-in for the Facebook SDK (Facebook.Unity), a sign-in and sharing service that cannot be had
// here: Init and login succeed and call back (a test may make login refuse); ShareLink prints the link
// and calls back without error. Not the SDK's code.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void InitDelegate();

	public delegate void HideUnityDelegate(bool isUnityShown);

	public delegate void FacebookDelegate<T>(T result);

	public interface ILoginResult
	{
	}

	public interface IShareResult
	{
		bool Cancelled { get; }
		string Error { get; }
		string PostId { get; }
	}

	public static class FB
	{
		/// <summary>Set by a test to make the login refuse.</summary>
		public static bool refuseLogin;
		public static bool IsInitialized;
		public static bool IsLoggedIn;

		private class Result : ILoginResult, IShareResult
		{
			public bool Cancelled { get; set; }
			public string Error { get; set; }
			public string PostId { get; set; }
		}

		public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
		{
			IsInitialized = true;
			onInitComplete();
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			IsLoggedIn = !refuseLogin;
			callback(new Result { Cancelled = refuseLogin });
		}

		public static void ShareLink(Uri contentURL, string contentTitle, string contentDescription, Uri photoURL, FacebookDelegate<IShareResult> callback)
		{
			Debug.Log("Facebook: shared " + contentURL + " (" + contentTitle + ")");
			callback(new Result());
		}
	}
}
