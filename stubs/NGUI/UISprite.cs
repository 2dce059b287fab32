// Stand-in for NGUI: UISprite, an atlas sprite widget (the art is a blank placeholder; the name is kept).
public class UISprite : UIWidget
{
	private string mSpriteName = "";

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value; }
	}
}
