// Stand-in for UILabel (NGUI 2.x UI library): a text widget that keeps its text, font and password flag.
public class UILabel : UIWidget
{
	public UIFont font;
	public string text = "";
	public bool password;
}
