/*
 * Loads one language's text table and serves strings from it by key. On first Awake it registers
 * the supported language names, then picks a language: the saved PlayerPrefs choice, else the
 * device language if it is supported, else English. It then calls ChangeLanguage. ChangeLanguage
 * reads the TextAsset at Resources "Languages/<name>", where each line is "key,value", and fills a
 * dictionary. Other scripts look keys up through the static Instance. Keys match the field names
 * of Messages, which GetMemberName turns into strings.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using System.Linq.Expressions;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;

public class Localize : MonoBehaviour 
{
	/// <summary>
	/// Only the ToString names are used; each name must match a TextAsset under
	/// Resources/Languages.
	/// </summary>
	public enum Languages
	{
		English,
		Chinese,
		Portuguese,
		Indonesian,
		Korean,
		Italian,
		Dutch,
		German,
		Urdu,
		Japanese,
		Spanish,
		Swedish,
		Russian,
		Hebrew,
		Turkish, 
		Vietnamese,
		Arabic,
		Romanian,
		Polish,
		Greek,
		French
	}
	/// <summary>
	/// Set by the first Localize to run Init; later instances leave it unchanged and never load any
	/// text.
	/// </summary>
	public static Localize Instance;
	const string LANGUAGE_KEY = "LOCALIZE_KEY";
	public static string currentLanguage = Languages.English.ToString();
	List<string> availableLanguages = new List<string>();
	/// <summary>
	/// Rows of [field name, default text] built by SaveDefaultLanguage; this list is never cleared.
	/// </summary>
	List <string[]> keyValuePair = new List<string[]>();
	/// <summary>
	/// Key-to-text table for the current language, rebuilt on each ChangeLanguage call.
	/// </summary>
	Dictionary<string, string> currentLanguageKeyPair = new Dictionary<string, string>();
	bool isSaved;

	void Awake ()
	{
		Init ();
	}

	void Init ()
	{
		if(Instance == null)
		{
			InitAvailableLanguages();
			Instance = this;
			if(!isSaved)
			{
				isSaved = true;
				// An empty stored value means no choice has been saved yet, so the device language
				// is tried next.
				currentLanguage = PlayerPrefs.GetString(LANGUAGE_KEY) != string.Empty ? PlayerPrefs.GetString(LANGUAGE_KEY) : GetAvailableLanguage();
				ChangeLanguage(currentLanguage);
			}
		}
	}

	string GetAvailableLanguage()
	{
		// Matching is by enum name, so SystemLanguage.German gives "German", which is in the list;
		// an unlisted language falls back to English.
		return availableLanguages.Contains(Application.systemLanguage.ToString()) ? Application.systemLanguage.ToString() : Languages.English.ToString();
	}

	void InitAvailableLanguages ()
	{
		availableLanguages.Add(Languages.English.ToString());
		availableLanguages.Add(Languages.Chinese.ToString());
		availableLanguages.Add(Languages.Portuguese.ToString());
		availableLanguages.Add(Languages.Indonesian.ToString());
		availableLanguages.Add(Languages.Korean.ToString());
		availableLanguages.Add(Languages.Italian.ToString());
		availableLanguages.Add(Languages.Dutch.ToString());
		availableLanguages.Add(Languages.German.ToString());
		availableLanguages.Add(Languages.Urdu.ToString());
		availableLanguages.Add(Languages.Japanese.ToString());
		availableLanguages.Add(Languages.Spanish.ToString());
		availableLanguages.Add(Languages.Swedish.ToString());
		availableLanguages.Add(Languages.Russian.ToString());
		availableLanguages.Add(Languages.Hebrew.ToString());
		availableLanguages.Add(Languages.Turkish.ToString());
        availableLanguages.Add(Languages.Vietnamese.ToString());
		availableLanguages.Add(Languages.Arabic.ToString());
		availableLanguages.Add(Languages.Romanian.ToString());
		availableLanguages.Add(Languages.Polish.ToString());
		availableLanguages.Add(Languages.Greek.ToString());
		availableLanguages.Add(Languages.French.ToString());
	}

	/// <summary>
	/// Writes every Messages field as a "name,value" line to "&lt;language&gt;.csv" under
	/// persistentDataPath, then reloads the current language. ChangeLanguage reads from Resources,
	/// not from this file.
	/// </summary>
	void SaveDefaultLanguage ()
	{
		string[] values;
		for(int i = 0; i < typeof(Messages).GetFields().Length; i ++)
		{
			FieldInfo fields = typeof(Messages).GetFields()[i];
			values = new string[2];
			values[0] = fields.Name;
			// The fields are static, so GetValue is called with a null instance.
			values[1] = fields.GetValue(null).ToString();
			keyValuePair.Add(values);            
		}
		
		string [][] lines = new string[keyValuePair.Count][];
		for(int i = 0; i < lines.Length; i ++)
		{
			lines[i] = keyValuePair[i];
		}
		
		int length = lines.GetLength(0);
		string delimiter = ",";
		StringBuilder sb = new StringBuilder(); 

		for (int index = 0; index < length; index++)
		{
		    sb.AppendLine(string.Join(delimiter, lines[index]));
		}
		
		string source = GetPath();
		
		StreamWriter writer = File.CreateText(source);
		writer.WriteLine(sb);
		writer.Close();
		
		// Reloads from Resources, so the written CSV does not change the loaded text.
		ChangeLanguage(currentLanguage);
	}

	public void ChangeLanguage (string languageKey)
	{
		currentLanguageKeyPair.Clear();
		currentLanguage = languageKey;
		// Saving here makes this the language that Init restores on the next launch.
		PlayerPrefs.SetString(LANGUAGE_KEY, currentLanguage);
		
		// Blank lines, including a trailing newline, are dropped, so they never reach the parse
		// below.
		string[] lines = new string[GetAllText().Split( new string[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries ).Length];
        for (int i = 0; i < lines.Length; i++)
        {
			lines[i] = GetAllText().Split( new string[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries )[i];
        }
		
		for(int i = 0; i < lines.Length; i ++)
		{
			string line = lines[i];
			// The split is limited to two parts, so commas stay in the text:
			// "enjoying_the_game,Enjoying the game? If you have a minute, please..." keeps the
			// whole sentence as its value.
			string[] values = line.Split( new char[] { ',' } , 2 );
			try
			{
				// A line with no comma has no values[1] and is logged to the console and skipped.
				// Add throws on a repeated key, and that exception is not caught here, so each key
				// must appear once per file.
				currentLanguageKeyPair.Add(values[0], values[1]);
			}
			catch(IndexOutOfRangeException e)
			{
				Console.Write(e);
			}
		}
	}

	public string GetTextWithVariableKey (string key)
	{
		// Throws KeyNotFoundException for a missing key, unlike GetTextValue.
		return currentLanguageKeyPair[key];
	}

	public string GetTextValue (string key)
	{
		// A missing key gives an empty string, so a UI label shows blank rather than failing.
		return currentLanguageKeyPair.ContainsKey(key) ? currentLanguageKeyPair[key] : string.Empty;
	}

	public static string GetVariablesName (string variable)
	{
		return GetMemberName(() => variable);
	}

	/// <summary>
	/// Returns the name of the member accessed in the lambda: () =&gt; Messages.exit gives "exit".
	/// A body that is not a member access fails the cast and throws.
	/// </summary>
	public static string GetMemberName<T>(System.Linq.Expressions.Expression<Func<T>> memberExpression)
	{
		MemberExpression expressionBody = (MemberExpression)memberExpression.Body;
		return expressionBody.Member.Name;
	}

	string GetAllText ()
	{
		// Throws a NullReferenceException on the next line if no asset named after currentLanguage
		// exists.
		TextAsset txt = (TextAsset)Resources.Load("Languages/" + currentLanguage);
		return txt.text;
	}

	string GetPath ()
	{
		// For English this is persistentDataPath combined with "English.csv".
		return Path.Combine(Application.persistentDataPath, currentLanguage + ".csv");
	}
}
