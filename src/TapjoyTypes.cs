/*
 * Declares the callback interface for Tapjoy event results and content display, plus enums for
 * display ad sizes and view types.
 */
using System.ComponentModel;

public interface ITapjoyEvent
{
	void SendEventSucceeded(TapjoyEvent tapjoyEvent, bool contentIsAvailable);
	void SendEventFailed(TapjoyEvent tapjoyEvent, string error);
	void ContentIsReady(TapjoyEvent tapjoyEvent, int status);
	void ContentDidAppear(TapjoyEvent tapjoyEvent);
	void ContentDidDisappear(TapjoyEvent tapjoyEvent);
	void DidRequestAction(TapjoyEvent tapjoyEvent, TapjoyEventRequest tapjoyEventRequest);
}

public enum TapjoyDisplayAdSize
{
	/// <summary>
	/// Each size carries its pixel dimensions as a Description string, readable through reflection.
	/// </summary>
	[Description("320x50")]
	SIZE_320X50 = 0,
	[Description("640x100")]
	SIZE_640X100 = 1,
	[Description("768x90")]
	SIZE_768X90 = 2,
}

/// <summary>
/// Values start at zero, so a default field reads OFFERWALL.
/// </summary>
public enum TapjoyViewType
{
	OFFERWALL = 0,
	FULL_SCREEN_AD = 1,
	VIDEO_AD = 2,
}
