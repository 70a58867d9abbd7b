// Stand-in for TapjoyEvent (Tapjoy plugin): an ad event named in the ITapjoyEvent callbacks.
public class TapjoyEvent
{
}
