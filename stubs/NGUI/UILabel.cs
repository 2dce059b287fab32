// Stand-in for NGUI: UILabel, a text widget.
public class UILabel : UIWidget
{
	private string mText = "";

	public string text
	{
		get { return mText; }
		set { mText = value; }
	}
}
