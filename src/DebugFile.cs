/*
 * Writes bot log lines to a text file in a Logs folder under Application.dataPath, and only when
 * running inside the editor. The file name is fixed when the object is built. Each Log call reads
 * the whole file, appends one line and rewrites the file.
 */
using System;
using System.IO;
using UnityEngine;
using Environment = System.Environment;

/// <summary>
/// Debug file for putting messages
/// </summary>
public class DebugFile
{
    //File name
    private string fileName = string.Empty;

    private string dir
    {
        get { return "/Logs"; }
    }

    private string SeparateDir(string name)
    {
        return dir + name;
    }

    /// <summary>
    /// New file
    /// </summary>
    public DebugFile()
    {
        // The name combines today's date with the hour and minute. Dots and slashes from the date
        // format become dashes so that they cannot form sub-paths in the file name.
        fileName = "BotLog" + DateTime.Today.ToShortDateString() + "-" + DateTime.Now.Hour + "-" + DateTime.Now.Minute;
        fileName = fileName.Replace(".", "-");
        fileName = fileName.Replace("/", "-");
        fileName += ".txt";
    }

    /// <summary>
    /// Log message
    /// </summary>
    /// <param name="message"></param>
    public void Log(string message)
    {
        if (!Application.isEditor)
            return;
        string content = string.Empty;

        string path = Application.dataPath+dir;

        CheckDir(path);

        // A missing or unreadable file is ignored, so the first message starts a new file.
        try
        {
            using (TextReader r = new StreamReader(CompleteFileName()))
            {
                content = r.ReadToEnd();
            }
        }
        catch
        {
        }

        content += message + Environment.NewLine;
        SaveAll(content);
    }

    private string CompleteFileName()
    {
        return Application.dataPath + dir + "/" + fileName;
    }

    /// <summary>
    /// Remove file
    /// </summary>
    public void DeleteFile()
    {
        File.Delete(CompleteFileName());
    }

    private void CheckDir( string directory)
    {
        if (!Directory.Exists(directory))
        {
            Directory.CreateDirectory(directory);
        }
    }

    /// <summary>
    /// Save all data
    /// </summary>
    /// <param name="content"></param>
    public void SaveAll(string content)
    {
        string path = Application.dataPath+dir;
        CheckDir(path);

        string name = CompleteFileName();

        // StreamWriter replaces any existing file, which is why Log first reads the old content
        // and passes it back with the new line.
        TextWriter w = new StreamWriter(name);
        w.Write(content);
        w.Close();
    }
}
