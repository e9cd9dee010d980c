namespace RR.Ap
{
	/// <summary>
	/// Names of the parameters of the app's screens; the callers use them only through nameof.
	/// </summary>
	static class Res
	{
		internal static class f_serv_watch
		{
			internal const string param_follow = nameof(param_follow);
		}
	}
}
