using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Reads data items from the XML text assets in Resources/Data, one file for each preffix
/// </summary>
public static class Storage
{
    /// <summary>
    /// All items of the file named by the item's preffix
    /// </summary>
    public static List<T> Load<T>(T item) where T : IItem
    {
        TextAsset asset = Resources.Load("Data/" + item.Preffix) as TextAsset;
        XmlSerializer serializer = new XmlSerializer(typeof(List<T>));
        return (List<T>)serializer.Deserialize(new StringReader(asset.text));
    }

    /// <summary>
    /// The item with this ID, or the given item when there is none
    /// </summary>
    public static T LoadById<T>(int id, T item) where T : IItem
    {
        foreach (T loaded in Load(item))
        {
            if (loaded.ID == id)
                return loaded;
        }
        return item;
    }
}
