/*
 * Wraps static calls to an Android Java ad plugin. Start captures the current Unity activity, and
 * the setters replace the user and publisher IDs. Each request passes the activity, key,
 * application ID and user ID, with one extra argument for the offerwall and action calls.
 */
using UnityEngine;

public class LineAdsSdkNativeBridgeAndroid : MonoBehaviour{
	AndroidJavaClass unityPlayer;
	AndroidJavaObject mActivity;

	private string securityKey = "YOUR_SECURITY_KEY";
	private string applicationId = "YOUR_APPLICATION_ID";
	private string userId = "unityandroiduserid";
	private string pubId = "pubID";
	private string action = "clear10";

	/// <summary>
	/// Must run before any request method, because every call passes mActivity.
	/// </summary>
	void Start () {
		unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		mActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
	}

	void Update () {
	}

	public void settingSNO(string sno){
		// Replaces the default user ID used by all three requests.
		userId = sno;
		Logger.Log ("setting CGP userID = " + userId);
	}
	public void settingPubID(string id){
		pubId = id;
		Logger.Log ("setting CGP pubID = " + pubId);
	}

	public void openOfferwall(){
		Logger.Log("plugin->openOfferwall");
		AndroidJavaClass plugin = new AndroidJavaClass("com.linecorp.ads.sdk.android.unity.Plugin");
		plugin.CallStatic("openOfferwall",new object[]{mActivity,securityKey,applicationId,userId,pubId});
	}

	public void requestInstall(){
		Logger.Log ("plugin->requestInstall");
		AndroidJavaClass plugin = new AndroidJavaClass("com.linecorp.ads.sdk.android.unity.Plugin");
		plugin.CallStatic("requestInstall",new object[]{mActivity,securityKey,applicationId,userId});
	}

	public void requestAction(){
		Logger.Log ("plugin->requestAction");
		AndroidJavaClass plugin = new AndroidJavaClass("com.linecorp.ads.sdk.android.unity.Plugin");
		// The action field is fixed, since no method changes it.
		plugin.CallStatic("requestAction",new object[]{mActivity,securityKey,applicationId,userId,action});
	}
}
