using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// Plain class, not a component. Holds every language's texts from one XML TextAsset, one table a
/// language, and answers in currentLanguage at each call, so a language switch shows at once.
/// The XML is a list of &lt;text id="..."&gt; elements, each with one child element a language,
/// named after the SuportedLanguages member (&lt;EN&gt;, &lt;FR&gt;, ...).
/// </summary>
public class TextManager : IMultilanguage
{
	/// <summary>
	/// The language GetText answers in. SettingsPopup reads and cycles it; UNDETECTED (a fresh
	/// save's value) answers in English until SetCurrentLanguage resolves it.
	/// </summary>
	public static SuportedLanguages currentLanguage;

	// Rough TextMesh metrics used to fit a text: a font size of 10 at characterSize 1 is one unit
	// high, an average character is half as wide as high, and fontSize 0 means the font's own size.
	private const float unitsPerFontSize = 0.1f;
	private const float characterWidthPerHeight = 0.5f;
	private const int defaultFontSize = 16;

	private Dictionary<SuportedLanguages, Dictionary<string, string>> texts = new Dictionary<SuportedLanguages, Dictionary<string, string>>();

	#region IMULTILANGUAGE IMPLEMENTATION

	/// <summary>
	/// Empties the text tables and makes sure a real language is chosen.
	/// </summary>
	public void WaitAndInitialize()
	{
		texts.Clear();

		if (currentLanguage == SuportedLanguages.UNDETECTED)
		{
			SetCurrentLanguage(currentLanguage);
		}
	}

	/// <summary>
	/// UNDETECTED becomes the device's language when the game has it, else English.
	/// </summary>
	public void SetCurrentLanguage(SuportedLanguages currentLang)
	{
		if (currentLang == SuportedLanguages.UNDETECTED)
		{
			currentLang = DeviceLanguage();
		}

		currentLanguage = currentLang;
		DebugMessages.Write("Language set to " + currentLanguage);
	}

	public void ReadXML(string xmlName = "GameTextXML")
	{
		TextAsset textAsset = Resources.Load(xmlName) as TextAsset;
		if (textAsset == null)
		{
			Debug.LogError("There is no text file " + xmlName);
			return;
		}

		XmlDocument document = new XmlDocument();
		document.LoadXml(textAsset.text);

		foreach (XmlNode textNode in document.DocumentElement.ChildNodes)
		{
			if (textNode.NodeType != XmlNodeType.Element)
				continue;

			string id = textNode.Attributes["id"].Value;

			foreach (XmlNode languageNode in textNode.ChildNodes)
			{
				if (languageNode.NodeType != XmlNodeType.Element || !System.Enum.IsDefined(typeof(SuportedLanguages), languageNode.Name))
					continue;
				SuportedLanguages language = (SuportedLanguages)System.Enum.Parse(typeof(SuportedLanguages), languageNode.Name);

				if (!texts.ContainsKey(language))
				{
					texts[language] = new Dictionary<string, string>();
				}
				texts[language][id] = languageNode.InnerText;
			}
		}
	}

	/// <summary>
	/// The text in the current language, else the English one, else the id itself; never null.
	/// </summary>
	public string GetText(string stringId)
	{
		Dictionary<string, string> table;
		string text;

		if (texts.TryGetValue(currentLanguage, out table) && table.TryGetValue(stringId, out text))
			return text;

		if (texts.TryGetValue(SuportedLanguages.EN, out table) && table.TryGetValue(stringId, out text))
			return text;

		return stringId;
	}

	public void GetTextWithoutFormating(string stringId, TextMesh mesh)
	{
		mesh.text = GetText(stringId);
	}

	public void GetTextToMatchWidth(string stringId, TextMesh mesh, float width)
	{
		mesh.text = GetText(stringId);
		FitToWidth(mesh, width);
	}

	public void GetTextToMatchCollider(string stringId, TextMesh mesh)
	{
		GetTextToMatchColliderString(GetText(stringId), mesh);
	}

	/// <summary>
	/// Here stringId is the text itself, not an id.
	/// </summary>
	public void GetTextToMatchColliderString(string stringId, TextMesh mesh)
	{
		mesh.text = stringId;

		Collider collider = mesh.GetComponent<Collider>();
		if (collider != null)
		{
			FitToWidth(mesh, collider.bounds.size.x);
		}
	}

	#endregion

	/// <summary>
	/// Shrinks characterSize until the text's estimated world width is no wider than width; a text
	/// that already fits keeps its size.
	/// </summary>
	private void FitToWidth(TextMesh mesh, float width)
	{
		int longestLine = 0;
		foreach (string line in mesh.text.Split('\n'))
		{
			if (line.Length > longestLine)
				longestLine = line.Length;
		}

		int fontSize = mesh.fontSize > 0 ? mesh.fontSize : defaultFontSize;
		float textWidth = longestLine * fontSize * unitsPerFontSize * characterWidthPerHeight * mesh.characterSize * mesh.transform.lossyScale.x;

		if (textWidth > width && textWidth > 0)
		{
			mesh.characterSize *= width / textWidth;
		}
	}

	private SuportedLanguages DeviceLanguage()
	{
		switch (Application.systemLanguage)
		{
			case SystemLanguage.English: return SuportedLanguages.EN;
			case SystemLanguage.French: return SuportedLanguages.FR;
			case SystemLanguage.Spanish: return SuportedLanguages.ES;
			case SystemLanguage.German: return SuportedLanguages.DE;
			case SystemLanguage.Italian: return SuportedLanguages.IT;
			case SystemLanguage.Russian: return SuportedLanguages.RU;
			case SystemLanguage.Chinese: return SuportedLanguages.ZH;
			case SystemLanguage.Arabic: return SuportedLanguages.AR;
			default: return SuportedLanguages.EN;
		}
	}
}
