/// <summary>
/// Success or error result, with SUCCESS as 0 and ERROR as 1.
/// </summary>
public enum LanguageMessages
	{
		SUCCESS=0,ERROR=1
	 };
