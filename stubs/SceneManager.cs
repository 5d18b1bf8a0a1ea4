// Stand-in for the scene manager asset (SMSceneConfigurationLoader, SMSceneConfiguration,
// SMSceneManager, SMLevelProgress): the level order comes from a text file under Resources, one
// scene name a line, and every load goes through Application.LoadLevel. Transitions are not shown.
using UnityEngine;

public class SMSceneConfiguration
{
    public string name;
    public string[] levels;
}

public static class SMSceneConfigurationLoader
{
    public static SMSceneConfiguration LoadActiveConfiguration(string name)
    {
        string text = Resources.Load<TextAsset>(name).text;
        return new SMSceneConfiguration { name = name, levels = text.Split(new[] { '\n', '\r' }, System.StringSplitOptions.RemoveEmptyEntries) };
    }
}

public class SMLevelProgress
{
    public SMLevelProgress(string configurationName) { }
}

public class SMSceneManager
{
    readonly SMSceneConfiguration configuration;

    public SMSceneManager(SMSceneConfiguration configuration) { this.configuration = configuration; }

    public string ConfigurationName { get { return configuration.name; } }
    public SMLevelProgress LevelProgress { get; set; }

    /// <summary>A screen outside the level order, such as a menu.</summary>
    public void LoadScreen(string screenId, string transition) { Application.LoadLevel(screenId); }
    public void LoadLevel(string levelId, string transition) { Application.LoadLevel(levelId); }

    /// <summary>The level after the loaded one in the configured order.</summary>
    public void LoadNextLevel(string transition)
    {
        int index = System.Array.IndexOf(configuration.levels, Application.loadedLevelName);
        Application.LoadLevel(configuration.levels[index + 1]);
    }
}
