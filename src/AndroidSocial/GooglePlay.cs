using UnityEngine;

namespace AndroidSocial {
	public class GooglePlay {

        public static bool IsUserLoginedInGP()
        {
#if UNITY_ANDROID
            using (AndroidJavaObject jo = new AndroidJavaObject("com.usergpstatus.UserStatusInGP"))
            {
                return jo.Call<bool>("isUserLoginedToGP", AndroidActivity.getCurrentActivity());
            }
#else
            return false;
#endif
        }
    }
} 
