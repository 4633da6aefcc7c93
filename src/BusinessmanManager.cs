/// <summary>
/// The businessman types. The executives lie strictly between ExecutiveMin and ExecutiveMax, one for
/// each entry of ExecutiveManager's settings.
/// </summary>
public class BusinessmanManager
{
    public enum EBusinessmanType
    {
        ExecutiveMin,
        ExecutiveOne,
        ExecutiveTwo,
        ExecutiveThree,
        ExecutiveFour,
        ExecutiveFive,
        ExecutiveSix,
        ExecutiveSeven,
        ExecutiveEight,
        ExecutiveNine,
        ExecutiveTen,
        ExecutiveEleven,
        ExecutiveTwelve,
        ExecutiveMax,
    }
}
