/// <summary>
/// A leaderboard reward tier: a player whose 1-based rank lies from StartRange to EndRange
/// inclusive gets CountMoney coins and CountMagnet magnets. The four-argument constructor makes a
/// single-rank tier by setting EndRange equal to StartRange.
/// </summary>
public class SpecialEventNameRewardGroup
{
    public string Name;
    public int StartRange;
    public int EndRange;
    public int CountMoney;
    public int CountMagnet;

    public SpecialEventNameRewardGroup(string name, int startRange, int countMoney, int countMagnet)
    {
        Name = name;
        StartRange = startRange;
        EndRange = startRange;
        CountMoney = countMoney;
        CountMagnet = countMagnet;
    }
    
    public SpecialEventNameRewardGroup(string name, int startRange, int endRange, int countMoney, int countMagnet)
    {
        Name = name;
        StartRange = startRange;
        EndRange = endRange;
        CountMoney = countMoney;
        CountMagnet = countMagnet;
    }
}
