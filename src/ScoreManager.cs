using UnityEngine;

/// <summary>
/// On Awake, gets or adds a Score on the singleton and loads its gold.
/// </summary>
public class ScoreManager : Singleton<ScoreManager> {

    public Score score;

    protected ScoreManager()
    {
    }

    void Awake()
    {
        score = Singleton<ScoreManager>.Instance.GetOrAddComponent<Score>();
        score.setUp();
    }
}
