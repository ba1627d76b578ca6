using UnityEngine;

namespace Com.Google.Android.Gms.Common.Api{
	//com.google.android.gms.common.api.Result
	public interface Result{

		//com.google.android.gms.common.api.Status getStatus()
		global::Com.Google.Android.Gms.Common.Api.Status getStatus();
	}
}
