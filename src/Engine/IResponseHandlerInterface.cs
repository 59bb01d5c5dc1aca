namespace Alteno.Engine
{
	/// <summary>
	/// A receiver of server replies. The engine finds the default, login, call and help kinds
	/// below by name (AlteNoEngine.StopOnError), so they must stay in this namespace.
	/// </summary>
	public interface IResponseHandlerInterface
	{
	}

	public interface IDefaultHandlerInterface : IResponseHandlerInterface
	{
		void ProcessResponse(ActionResponse serverResponse);
	}

	public interface ILoginHandlerInterface : IResponseHandlerInterface
	{
		void ProcessResponse(LoginResponse loginResponse);
	}

	public interface ICallHandlerInterface : IResponseHandlerInterface
	{
		void ProcessResponse(CallResponse callResponse);
	}

	public interface IHelpHandlerInterface : IResponseHandlerInterface
	{
		void ProcessResponse(HelpResponse helpResponse);
	}

	public interface ICreateChatHandlerInterface : IResponseHandlerInterface
	{
		void ProcessResponse(CreateChatResponse createChatResponse);
	}

	/// <summary>
	/// Told by HTTPDownloader when a request starts and when its reply (or timeout) is in.
	/// </summary>
	public interface IDownloadCallback
	{
		void ConnectionBegins(PrepareUrl.HttpStates id);
		void DownloadFinished(PrepareUrl.HttpStates id, string result, bool timedOut, string redirectUrl,
			IResponseHandlerInterface responseHandler, object extraInfo, CancelPacker cancelPacker);
	}
}
