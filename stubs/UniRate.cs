// Stand-in for the UniRate rating prompt plug-in: it logs the prompt and remembers in PlayerPrefs
// that the player has been prompted.
using UnityEngine;

public class UniRate
{
    public static readonly UniRate Instance = new UniRate();

    public bool ShouldPromptForRating()
    {
        return PlayerPrefs.GetInt("UniRatePrompted", 0) == 0;
    }

    public void PromptIfNetworkAvailable()
    {
        Debug.Log("Rate: please rate this game");
        PlayerPrefs.SetInt("UniRatePrompted", 1);
    }
}
