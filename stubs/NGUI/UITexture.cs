// Stand-in for UITexture (NGUI 2.x UI library): a widget that draws a whole texture.
public class UITexture : UIWidget
{
}
