/// <summary>
/// A game that the "More Games" promotion shows.
/// </summary>
[System.Serializable]
public class GameInfo
{
    public string linkGooglePlay;
}
