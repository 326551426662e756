using System;

/// <summary>
/// The maker's message hub: messages from outside the game reach the subscribers of OnMessageArrived.
/// </summary>
public class ControlCenter
{
	/// <summary>One message of the hub.</summary>
	public class Msg
	{
	}

	public static event Action<Msg> OnMessageArrived;
}
