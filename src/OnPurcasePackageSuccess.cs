/// <summary>
/// Callback taking the SKU id string of a purchased package.
/// </summary>
public delegate void OnPurcasePackageSuccess(string skuId);
