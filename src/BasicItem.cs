using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Base item
/// </summary>
public class BasicItem : IItem
{
    /// <summary>
    /// ID of item
    /// </summary>
    public int ID { get; set; }

    /// <summary>
    /// Name of item
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// Item description
    /// </summary>
    public string Description { get; set; }

    /// <summary>
    /// System item description
    /// </summary>
    public string SystemDescription { get; set; }

    /// <summary>
    /// Set only by derived types; Preffix exposes it read-only.
    /// </summary>
    protected string preffix;

    public string Preffix
    {
        get { return preffix; }
    }

    /// <summary>
    /// Unique Id - contains preffix + ID
    /// </summary>
    public string UniqueId
    {
        // Prefix followed by ID, e.g. prefix "W" and ID 12 give "W12".
        get { return Preffix + ID; }
    }

    /// <summary>
    /// Defaults to Name; derived items may override it.
    /// </summary>
    public virtual string PopupName
    {
        get { return this.Name; }
    }
}
