/*
 * Localisation singleton. It loads id-to-text pairs for the current language from an XML .loc file
 * under StreamingAssets and answers lookups, loading the file on first use. The current language
 * is cached in memory and saved to lang.conf, which GetLanguage reads whenever nothing is cached.
 * Init also picks a LocsConfig from the first line of locs.conf, but only when the current store
 * is NONE.
 */
using System.Collections;
using System.IO;
using System.Xml;
using UnityEngine;

[System.Serializable]
public class TextHelper : Singleton<TextHelper>
{
    public enum LocsConfig
    {
        LC_Multi,
        LC_One,
        LC_FrEn,
        LC_DeEn,
    }

    private const string sm_language_config_path = "/StreamingAssets/Config/lang.conf";

    /// <summary>
    /// Maps id to text; null until Load runs, which Translate and HasWord trigger on first use.
    /// </summary>
    private Hashtable m_textTable;
    private string m_curLanguage = string.Empty;
    private LocsConfig m_locsConf;

    protected override void Init()
    {
        base.Init();
        StoreManager.Store store = StoreManager.Instance().CurrentStore;
        if (store == StoreManager.Store.NONE)
        {
            string path = Application.dataPath;
            path += "/StreamingAssets/Config/locs.conf";
            string[] lines = File.ReadAllLines(path);        
            // An unrecognised first line, or a store other than NONE, leaves m_locsConf at
            // LC_Multi, its default value. A file with no lines makes lines[0] throw.
            switch (lines[0])
            {
                case "multi":
                    m_locsConf = LocsConfig.LC_Multi;
                    break;
                case "one":
                    m_locsConf = LocsConfig.LC_One;
                    break;
                case "fren":
                    m_locsConf = LocsConfig.LC_FrEn;
                    break;
                case "deen":
                    m_locsConf = LocsConfig.LC_DeEn;
                    break;
            }
        }
    }

    public void Load()
    {
        m_textTable = new Hashtable();

        string path = Application.dataPath;
        // For example, the language "en" reads StreamingAssets/Lang/langen.loc.
        path += "/StreamingAssets/Lang/lang" + GetLanguage() + ".loc";
        XmlTextReader reader =  XmlHelper.GetXmlTextReader(path, false);
        reader.WhitespaceHandling = WhitespaceHandling.None;
        while (reader.Read())
        {
            if (reader.NodeType == XmlNodeType.Element && reader.Name == "word")
            {
                string id = reader.GetAttribute("id");
                string text = reader.GetAttribute("text");                
                // Hashtable.Add throws on a repeated id, so each word id must be unique within the
                // file.
                m_textTable.Add(id, text);
            }
        }
        reader.Close();
    }

    public string Translate(string id)
    {
        if (m_textTable == null)
        {
            Load();
        }

        string result = (string)m_textTable[id];        
        if (result != null)
        {
            return result;
        }
        // Missing ids come back wrapped, so "play" becomes ">play<" and the gap shows on screen.
        return string.Format(">{0}<", id);
    }

    public bool HasWord(string id)
    {
        if (m_textTable == null)
        {
            Load();
        }

        return m_textTable[id] != null;
    }

    public TextHelper()
    {

    }

    public void SetLanguage(string lang)
    {
        m_curLanguage = lang;
        // The table is reloaded before the language is saved, so lookups switch at once; the file
        // write lets GetLanguage pick this language up whenever the cache is empty.
        Load();
        Profile.Instance().Settings().SetLanguage(lang);

        string configPath = Application.dataPath + sm_language_config_path;
        File.WriteAllText(configPath, m_curLanguage);
    }

    public string GetLanguage()
    {
        if (m_curLanguage == string.Empty)
        {
            string configPath = Application.dataPath + sm_language_config_path;
            m_curLanguage = File.ReadAllText(configPath);            
        }
        return m_curLanguage;
    }

    public LocsConfig GetLocsConfig()
    {
        return m_locsConf;
    }
}
