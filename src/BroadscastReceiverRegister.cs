/*
 * On Awake, asks the Android plugin to register its receiver, then releases the Java object.
 */
using UnityEngine;

public class BroadscastReceiverRegister : MonoBehaviour {

	void Awake()
	{
		using (AndroidJavaObject jo = new AndroidJavaObject("com.packageinstaller.AppInstallerRegister"))
		{
			jo.CallStatic("registerReceiver");
		}
	}
}
