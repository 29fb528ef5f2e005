namespace FenbeTor.Logic
{
    /// <summary>
    /// Handler of vendor Id list change
    /// </summary>
    public delegate void VendorIdListChanged();
}
