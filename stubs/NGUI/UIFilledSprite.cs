// Stand-in for UIFilledSprite (NGUI 2.x UI library): a sprite drawn partly filled.
public class UIFilledSprite : UISprite
{
}
