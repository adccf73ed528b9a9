using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game's text in each language, from the text asset "Localization": a first line of
/// language codes after "ID", then one line an id, the columns split on tabs.
/// </summary>
public class LocalizeManager : MonoBehaviour
{
    public static LocalizeManager Instance;
    public string m_CurrentLanguage = "EN";
    private Dictionary<string, string[]> texts = new Dictionary<string, string[]>();
    private List<string> languages = new List<string>();

    void Awake()
    {
        Instance = this;
        TextAsset bindata = (TextAsset)Resources.Load("Localization", typeof(TextAsset));
        string[] lines = bindata.text.Split('\n');
        languages.AddRange(lines[0].Split('\t'));
        for (int i = 1; i < lines.Length; i++)
        {
            string[] columns = lines[i].Split('\t');
            texts[columns[0]] = columns;
        }
    }

    /// <summary>
    /// The text of id in the current language, or in EN where that language has none.
    /// </summary>
    public string GetText(string id)
    {
        string[] columns;
        if (!texts.TryGetValue(id, out columns))
            return id;
        int column = languages.IndexOf(m_CurrentLanguage);
        if (column > 0 && column < columns.Length && columns[column] != "")
            return columns[column];
        return columns[languages.IndexOf("EN")];
    }
}
