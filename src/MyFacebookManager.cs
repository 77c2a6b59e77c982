/*
 * Shares a store link on Facebook through the Facebook Unity SDK, initializing the SDK and logging
 * in first when needed. Initialization passes FacebookLogin as its completion callback, and login
 * passes AuthCallback. One call can therefore walk through init, login and share in order, with
 * each step continuing in the SDK's callback. Share outcomes are only logged.
 */
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;

public class MyFacebookManager : MonoBehaviour {
	public UILabel TopBarCoinLabel;

	public void FacebookAppShareForFree() {
		Debug.Log ("Facebook. FacebookAppShareForCoins");

		if (!FB.IsInitialized) {
			Debug.Log ("Facebook. if (!FB.IsInitialized)");
			// Initialize the Facebook SDK
			FacebookInitialize ();
		} else if (!FB.IsLoggedIn) {
			Debug.Log ("Facebook. if (!FB.IsLoggedIn)");
			FacebookLogin();
		}  else {
			Debug.Log ("Facebook. if (is Initialized and Logged)");
			// Already initialized, signed in
			FacebookFeedForFree ();
		}
	}

	/// <summary>
	/// When the SDK still needs init or login, the chain ends in AuthCallback and so shares the
	/// same link as FacebookAppShareForFree. When the user is already logged in, it only logs.
	/// </summary>
	public void FacebookAppShareScreenshot() {
		Debug.Log ("Facebook. FacebookAppShareForCoins");

		if (!FB.IsInitialized) {
			Debug.Log ("Facebook. if (!FB.IsInitialized)");
			// Initialize the Facebook SDK
			FacebookInitialize ();
		} else if (!FB.IsLoggedIn) {
			Debug.Log ("Facebook. if (!FB.IsLoggedIn)");
			FacebookLogin();
		}  else {
			Debug.Log ("Facebook. if (is Initialized and Logged)");
		}
	}

	private void FacebookInitialize() {
		Debug.Log ("Facebook. FacebookInitialize()");
		FB.Init(FacebookLogin, OnHideUnity);
	}

	private void FacebookLogin() {
		Debug.Log ("Facebook. FacebookLogin()");

		// Only the email read permission is requested.
		var perms = new List<string> (){"email"};

		FB.LogInWithReadPermissions (perms, AuthCallback);
	}

	private void AuthCallback(ILoginResult result) {
		// Checks the SDK state rather than the result object. Anything short of a login, such as a
		// cancel, only logs.
		if (FB.IsLoggedIn) {
			FacebookFeedForFree();
		} else {
			Debug.Log("User cancelled login");
		}
	}

	private void FacebookFeedForFree() {
		Debug.Log ("Facebook. FacebookFeed()");

		FacebookDelegate <IShareResult> callback = this.ShareCallback;

		FB.ShareLink (
			new System.Uri ("http://play.google.com/store/apps/details?id=com.torlevel.guessthenumberquiz"),
			Localization.Get ("AppName"),
			Localization.Get ("AppDescription"),
			null,
			callback
		);
	}

	private void ShareCallback(IShareResult result) {
		// A cancel and an error are reported the same way. Otherwise a post id is logged if
		// present, or else a plain success message.
		if (result.Cancelled || !string.IsNullOrEmpty (result.Error)) {
			Debug.Log ("ShareLink Error: " + result.Error);
		} else if (!string.IsNullOrEmpty (result.PostId)) {
			Debug.Log (result.PostId);
		} else {
			Debug.Log ("ShareLink success!");
		}
	}

	private void OnHideUnity (bool isGameShown) {
		Debug.Log ("Facebook. OnHideUnity(bool isGameShown) isGameShown=" + isGameShown);
	}
}
