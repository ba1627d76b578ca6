using UnityEngine;

namespace Com.Google.Android.Gms.Common.Api{
	//com.google.android.gms.common.api.ResultCallback
	public interface ResultCallback<R> where R: global::Com.Google.Android.Gms.Common.Api.Result{

		//void onResult(com.google.android.gms.common.api.Result)
		void onResult(R arg_Result_1);
	}
}
