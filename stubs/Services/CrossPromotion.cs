// Stand-ins for the cross-promotion services: the more-games view (MoreGames) and the new-game button
// (ReadAllPackages). They print what they would open; ReadAllPackages.Instance may stay null.
using UnityEngine;

public class MoreGames : MonoBehaviour
{
    public static MoreGames instance;
    public bool MoreGamesShown;
    void Awake() { instance = this; }
    public void ShowMoreGames() { Debug.Log("MoreGames: the more-games view would open"); }
}

public class ReadAllPackages : MonoBehaviour
{
    public static ReadAllPackages Instance;
    void Awake() { Instance = this; }
    public void OpenNewGame() { Debug.Log("ReadAllPackages: the new game's store page would open"); }
}
