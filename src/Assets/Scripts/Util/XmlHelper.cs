/*
 * Static XML helpers. Loaders read XML from Unity Resources or from a file path with external
 * resolution turned off. Readers fetch child elements that keep their data in a "value" attribute,
 * and extension methods write and find such child elements. GetStringParam and the
 * AppendChild(name, value) overload use the same value attribute, so values written one way read
 * back the other.
 */
using System.Xml;
using System.IO;
using System;
using System.Globalization;
using UnityEngine;

public static class XmlHelper
{
    public static XmlDocument GetXmlDocument(string xmlAssetPath)
    {
        TextAsset res = (TextAsset)Resources.Load(xmlAssetPath);
        XmlDocument doc = new XmlDocument();
        // A null XmlResolver stops external DTDs and entities from being fetched during parsing.
        doc.XmlResolver = null;
        doc.LoadXml(res.text);
        // The asset is unloaded only after LoadXml has parsed its text.
        Resources.UnloadAsset(res);
        res = null;
        return doc;
    }

    /// <summary>
    /// When fromResources is true, a TextAsset is loaded by Resources path; when false, the whole
    /// file at xmlAssetPath is read from disk. The caller must Close the returned reader.
    /// </summary>
    public static XmlTextReader GetXmlTextReader(string xmlAssetPath, bool fromResources)
    {
        if (fromResources)
        {
            TextAsset res = (TextAsset)Resources.Load(xmlAssetPath);
            XmlTextReader reader = new XmlTextReader(new StringReader(res.text));
            reader.XmlResolver = null;
            Resources.UnloadAsset(res);
            res = null;
            return reader;
        }
        XmlTextReader xmlTextReader = new XmlTextReader(new StringReader(File.ReadAllText(xmlAssetPath)));
        xmlTextReader.XmlResolver = null;
        return xmlTextReader;
    }

    private const string sm_value = "value";

    public static string GetStringParam(XmlNode parentNode, string paramName)
    {
        // Only direct children are searched, and the first child with the name and a value
        // attribute wins; <speed value="1.5"/> gives "1.5". If no child matches, an empty string
        // is returned.
        foreach (XmlNode node in parentNode.ChildNodes)
        {
            if (node.Name == paramName)
            {
                XmlNode attr = node.Attributes[sm_value];
                if (attr != null)
                {
                    return attr.Value;
                }
            }
        }
        return String.Empty;
    }

    public static float GetFloatParam(XmlNode parentNode, string paramName)
    {
        string txt = GetStringParam(parentNode, paramName);

        float result;
        // Invariant culture keeps "1.5" readable on locales that use a decimal comma; a failed or
        // missing value gives 0.
        bool ok = float.TryParse(txt, NumberStyles.Float, CultureInfo.InvariantCulture, out result);
        return result;
    }

    public static int GetIntParam(XmlNode parentNode, string paramName)
    {
        string txt = GetStringParam(parentNode, paramName);

        int result;
        // Parses with the current culture; a failed or missing value gives 0.
        bool ok = int.TryParse(txt, out result);
        return result;
    }

    public static object GetEnumParam(XmlNode parentNode, string paramName, Type enumType)
    {
        string txt = GetStringParam(parentNode, paramName);
        // Enum.Parse is case-sensitive and throws when the parameter is absent or names no member
        // of enumType.
        return Enum.Parse(enumType, txt);
    }

    public static XmlNode CreateNode(XmlDocument doc, string nodeName, string attributeName, string attributeValue)
    {
        // The node is created but not attached; the caller appends it.
        XmlNode newNode = doc.CreateNode("element", nodeName, "");
        XmlAttribute attribute = doc.CreateAttribute(attributeName);
        attribute.Value = attributeValue;
        newNode.Attributes.Append(attribute);
        return newNode;
    }

    public static XmlNode AppendChild(this XmlNode node, string nodeName, string value)
    {
        // Writes <nodeName value="..."/>, the shape that GetStringParam reads back.
        return node.AppendChild(CreateNode(node.OwnerDocument, nodeName, sm_value, value));
    }

    public static XmlNode AppendChild(this XmlNode node, string nodeName, string attributeName, string attributeValue)
    {
        return node.AppendChild(CreateNode(node.OwnerDocument, nodeName, attributeName, attributeValue));
    }

    /// <summary>
    /// Searches direct children only and returns the first match, or null.
    /// </summary>
    public static XmlNode FindNode(this XmlNode node, string nodeName)
    {
        foreach (XmlNode subnode in node.ChildNodes)
        {
            if (subnode.Name == nodeName)
            {
                return subnode;
            }
        }
        return null;
    }

    public static XmlNode FindNodeWithAttribute(this XmlNode node, string nodeName, string attributeName, string attributeValue)
    {
        foreach (XmlNode subnode in node.ChildNodes)
        {
            if (subnode.Name == nodeName)
            {
                foreach (XmlAttribute attribute in subnode.Attributes)
                {
                    // Returns the first direct child with this name that has an attribute of the
                    // given name and value.
                    if (attribute.Name == attributeName && attribute.Value == attributeValue)
                    {
                        return subnode;
                    }
                }
            }
        }
        return null;
    }
}
