/*
 * Keeps a gold total stored in PlayerPrefs: setUp reads it, saveStatus writes it, and fixStatus
 * adds levelGold into totalGold and clears levelGold.
 */
using UnityEngine;


public class Score : Singleton<Score> {
    
	public int totalGold;
	public int levelGold;
	public readonly int win = 2500;
	public readonly string GOLD = "CartoonRaceGold";

    protected Score()
    {
    }

    private static Score Instance
    {
        get
        {
            return null;
        }
    }
	public void setUp() {

		totalGold = PlayerPrefs.GetInt(GOLD);
		}
	public void saveStatus() {

		PlayerPrefs.SetInt(GOLD, totalGold);
		}
	public void fixStatus() {

		totalGold += levelGold;
		levelGold = 0;
		}
}
