// Stand-in for TapjoyEventRequest (Tapjoy plugin): an action request named in the ITapjoyEvent callbacks.
public class TapjoyEventRequest
{
}
