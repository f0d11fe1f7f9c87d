/// <summary>
/// Quality tiers spaced 100 apart, so they compare in numeric order.
/// </summary>
public enum Quality {

	Worst = 0,
	Low = 100,
	Medium = 200,
	High = 300
}
