namespace DRAVEVIO.Robotics.ProductionScreen.Base
{
	/// <summary>
	/// Replies to an attention request.
	/// </summary>
	public enum AttentionRequestReply
	{
		Ok,
		AcceptedInQueue,
		AlreadyInUse,
		TooManyPendingRequests,
		ComponentNotFound,
		AppNotFound,
		InternalError
	}

	/// <summary>
	/// Priorities of an attention request; a higher value is a higher priority.
	/// </summary>
	public enum AttentionRequestPriority
	{
		ReadOnly,
		Normal,
		High
	}

	/// <summary>
	/// Replies to a request that activates the screen or one of its pages.
	/// </summary>
	public enum ActivationRequestReply
	{
		Ok,
		Rejected,
		InternalError
	}

	/// <summary>
	/// The attention API that the production screen itself calls.
	/// </summary>
	public interface IProdScrAttentionAPI
	{
		/// <summary>
		/// Removes all pending requests.
		/// </summary>
		void TearDown();

		/// <summary>
		/// Retrieves the number of focus requests.
		/// </summary>
		int GetNumberOfFocusRequests();

		/// <summary>
		/// Retrieves the number of blink requests.
		/// </summary>
		int GetNumberOfBlinkRequests();

		/// <summary>
		/// Subscribes <paramref name="sender"/> to the main button blink.
		/// </summary>
		AttentionRequestReply EnableButtonBlink(object sender);

		/// <summary>
		/// Unsubscribes <paramref name="sender"/> from the main button blink.
		/// </summary>
		AttentionRequestReply DisableButtonBlink(object sender);

		/// <summary>
		/// Releases the focus that <paramref name="sender"/> requested.
		/// </summary>
		void ReleaseFocus(object sender);
	}
}
