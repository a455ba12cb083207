using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Options of the game
/// </summary>
public class GlobalSettings
{
    public bool IsTestMode;
    /// <summary>
    /// Tile borders shown
    /// </summary>
    public bool IsBorder = true;
    public SoundVolumeEnum SoundVolume = SoundVolumeEnum.Medium;
    public SoundVolumeEnum MusicVolume = SoundVolumeEnum.Medium;
    public bool IsFogOfWar = true;
    /// <summary>
    /// Tiles out of sight are covered by fog objects
    /// </summary>
    public bool IsHiddenMap = true;
    public Color PlayerOneColor = Color.blue;
    public Color PlayerTwoColor = Color.red;

    /// <summary>
    /// Off gives 0, the loudest step 1
    /// </summary>
    public float CalculateVolume(SoundVolumeEnum volume)
    {
        return (float)volume / (float)(SoundVolumeEnum.Over - 1);
    }

    public string SoundVolumeLabel
    {
        get { return "Sound: " + SoundVolume; }
    }

    public string MusicVolumeLabel
    {
        get { return "Music: " + MusicVolume; }
    }
}

/// <summary>
/// Keeps the settings in settings.xml in Application.persistentDataPath
/// </summary>
public static class SettingsSaveLoad
{
    static string FileName
    {
        get { return Path.Combine(Application.persistentDataPath, "settings.xml"); }
    }

    /// <summary>
    /// The saved settings, or the defaults when none are saved
    /// </summary>
    public static GlobalSettings GetSettings()
    {
        if (!File.Exists(FileName))
            return new GlobalSettings();
        using (StreamReader reader = new StreamReader(FileName))
        {
            return (GlobalSettings)new XmlSerializer(typeof(GlobalSettings)).Deserialize(reader);
        }
    }

    public static void SaveSettings(GlobalSettings settings)
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        using (StreamWriter writer = new StreamWriter(FileName))
        {
            new XmlSerializer(typeof(GlobalSettings)).Serialize(writer, settings);
        }
    }
}
