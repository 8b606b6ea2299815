/// <summary>
/// Holds one text entry in three languages. Text returns TW or CN by the current setting, otherwise
/// EN.
/// </summary>
public class TTextConst
{
	public int ID;
	public string TW;
	public string CN;
	public string EN;

	public TTextConst(int id, string tw, string cn, string en)
	{
		ID = id;
		TW = tw;
		CN = cn;
		EN = en;
	}

	public string Text
	{
		get 
		{
			switch(GameData.Setting.Language)
			{
			case ELanguage.TW:
				return TW;
			case ELanguage.CN:
				return CN;
			default:
				return EN;
			}
		}
	}
}
