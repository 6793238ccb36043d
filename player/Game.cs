// The host's part: sets the engine stand-in up as the phone would hold the app (package folder, data
// folder, network), packs the app package and registers one scene builder per build index.
using System;
using System.IO;
using Mono.Data.Sqlite;
using UnityEngine;

public static class Game
{
    public static string Home { get { return AppContext.BaseDirectory; } }

    public static void Setup(string dataDir, string webDir, bool offline)
    {
        Engine.Reset();
        Engine.PersistentDataPath = Path.GetFullPath(dataDir);
        Directory.CreateDirectory(Engine.PersistentDataPath);
        Engine.DataPath = Pack(Path.Combine(Home, "data"), Path.Combine(Home, "package"));
        Engine.WebRoot = Path.GetFullPath(webDir ?? Path.Combine(Home, "web"));
        Engine.Offline = offline;
        Scenes.Register();
    }

    /// <summary>The app package, packed once: each data/*.sql becomes its SQLite file in assets/, other data files are copied there.</summary>
    static string Pack(string dataDir, string packageDir)
    {
        string assets = Path.Combine(packageDir, "assets");
        Directory.CreateDirectory(assets);
        foreach (string file in Directory.Exists(dataDir) ? Directory.GetFiles(dataDir) : new string[0])
        {
            bool sql = file.EndsWith(".sql");
            string target = Path.Combine(assets, sql ? Path.GetFileNameWithoutExtension(file) : Path.GetFileName(file));
            if (File.Exists(target) && File.GetLastWriteTimeUtc(target) >= File.GetLastWriteTimeUtc(file)) continue;
            if (!sql) { File.Copy(file, target, true); continue; }
            File.Delete(target);
            using (var connection = new SqliteConnection("URI=file:" + target))
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = File.ReadAllText(file);
                    command.ExecuteNonQuery();
                }
            }
        }
        return packageDir;
    }
}
