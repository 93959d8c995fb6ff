namespace Utility.Random
{
    /// <summary>
    /// Item of a WeightedRandomList: its chance to be picked is proportional to Weight.
    /// </summary>
    public interface IHaveWeight
    {
        double Weight { get; }
    }
}
