/// <summary>
/// Something FeatureManager starts once its features are registered.
/// </summary>
public interface IFeature
{
    void Init();
}
