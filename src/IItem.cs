/// <summary>
/// Item of the data that Storage loads
/// </summary>
public interface IItem
{
    /// <summary>
    /// ID of item
    /// </summary>
    int ID { get; set; }

    /// <summary>
    /// Name of the data file in Resources/Data
    /// </summary>
    string Preffix { get; }
}
