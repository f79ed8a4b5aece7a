/// <summary>
/// Told by GoogleBilling of each SKU whose consume completed.
/// </summary>
public interface IGoogleBilling
{
	void PurchasedSku (string sku);
}
