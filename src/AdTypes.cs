/// <summary>
/// Enumerates ad network kinds; the class holds nothing besides this enum.
/// </summary>
public class AdTypes
{
	public enum AD_TYPES {
		MMEDIA,
		ADCASH,
		ADMOB,
		MO_PUB,
		FAKE_SERVER,
		AERSERV,
		INMOBI,
		INAPPERSERVER,
		AMAZON_MOBILE_ADS,
		CROSS_PROMO
	};

}
