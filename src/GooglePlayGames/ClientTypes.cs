/*
 * Internal Play Games client contracts: a factory for the platform configuration and token client,
 * a progress-report delegate, and a token client for email, access and ID tokens.
 */
using System;

namespace GooglePlayGames {
	internal interface IClientImpl {
		GooglePlayGames.Native.PInvoke.PlatformConfiguration CreatePlatformConfiguration();
		TokenClient CreateTokenClient(bool reset);
	}

	internal delegate void ReportProgress(string id, double progress, Action<bool> callback);

	internal interface TokenClient {
		string GetEmail();
		string GetAccessToken();
		void GetIdToken(string serverClientId, Action<string> idTokenCallback);
		void SetRationale(string rationale);
	}
}
