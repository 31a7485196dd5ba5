using UnityEngine;

public class ExampleClass : MonoBehaviour
{

	private	void Awake() {
		// Caps the frame rate at 60, since mobile platforms otherwise default to a lower rate.
		Application.targetFrameRate = 60;
	}

	void Start()
	{

		/*
         * HOW TO USE:
         * 1) Create a new MobileNativeRateUs object and defines its messages.
         * This is usually done in your Start() function
         * 2) Call the Start() function when you want to see the dialog box
         * 
         */

		MobileNativeRateUs rateUsDialog = new MobileNativeRateUs ("Like this game?", "Please rate to support future updates!");
		// NOTE: You have to define here the real app url for the Android target
		string playStoreWebUrl = "https://play.google.com/store/apps/details?id=YOUR_APP_ID";
		// On Android the dialog opens this store page.
		rateUsDialog.SetAndroidAppUrl (playStoreWebUrl);
		// The dialog is shown as soon as this object starts.
		rateUsDialog.Start ();

	}

}
