using System;

/// <summary>What the game does when a server request succeeds.</summary>
public class DRNetworkEventDefault
{
	public Action OnSuccess;
}

/// <summary>A request that may also fail.</summary>
public class DRNetworkEventFailed : DRNetworkEventDefault
{
	public Action OnFailed;
}

/// <summary>The quest prepare request.</summary>
public class DRNetworkEventQuestResume : DRNetworkEventDefault { }

/// <summary>A store purchase: it may also be cancelled, deferred, or end in a fatal error.</summary>
public class DRNetworkEventPurchase : DRNetworkEventDefault
{
	public Action OnCancel;
	public Action OnDeferred;
	public Action OnCloseFatalPopUp;
}
