/*
 * Contract for localized text: read an XML text table, default GameTextXML, set a
 * SuportedLanguages value, and fetch strings by id or fit them into a TextMesh.
 */
using UnityEngine;

public interface IMultilanguage
    {
        void WaitAndInitialize();
        void SetCurrentLanguage(SuportedLanguages currentLang);
        void ReadXML(string xmlName="GameTextXML");
        string GetText(string stringId);
		void GetTextWithoutFormating(string stringId,TextMesh mesh);
		void GetTextToMatchWidth(string stringId,TextMesh mesh,float width);
		void GetTextToMatchCollider(string stringId,TextMesh mesh);
		void GetTextToMatchColliderString(string stringId,TextMesh mesh);
    }
