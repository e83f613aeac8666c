/*
 * Keeps one object alive across scene loads and provides a static helper that shows an Android
 * toast. On resume from pause it clears the static handAd flag.
 */
using UnityEngine;

public class HomeKey : MonoBehaviour {
	public static HomeKey _instance;
	public static bool handAd;
	
	private bool homeAd = false;
	
	void Awake()
	{
		// A second copy, for example one created when a scene reloads, destroys itself so the
		// first instance remains.
		if (_instance != null)
		{
			Destroy(gameObject);
		}
		else
		{
			_instance = this;
			DontDestroyOnLoad(this);
		}
	}
	
	void OnApplicationPause(bool pause) {
		if (!pause && handAd) {
			handAd = false;
		}
	}

	public static void showToast(string msg){
		// The helper does nothing on platforms other than Android.
		if (Application.platform != RuntimePlatform.Android) {
			return;
		}
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject mContext = jc.GetStatic<AndroidJavaObject> ("currentActivity");
		// Android toasts must be created on the UI thread, so the call is posted through
		// runOnUiThread. The duration argument 1 is Toast.LENGTH_LONG.
		mContext.Call("runOnUiThread", new AndroidJavaRunnable(() =>{
			using(AndroidJavaClass jcc = new AndroidJavaClass("android.widget.Toast"))
			{
				AndroidJavaObject jo =jcc.CallStatic<AndroidJavaObject>("makeText",mContext,msg,1);
				jo.Call("show");
			}
		}));
	}

	// Update is called once per frame
	void Update () {
		if ( Application.platform == RuntimePlatform.Android ) {
			if (Input.GetKeyDown (KeyCode.Home)) {
			}
			else if(Input.GetKeyDown(KeyCode.Menu)) {
			}
		}
	}

}
