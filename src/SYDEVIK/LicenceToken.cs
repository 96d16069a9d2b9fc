/*
 * Holds a licence's HWID, DLL identifier, expiry date and key/value links.
 */
namespace SYDEVIK
{
    public class LicenceToken
    {
        public string HWID { get; set; }
        public string DllIdentifier { get; set; }
        public DateTime ExpiryDate { get; set; }
        public List<LicenceAttributes> Links { get; set; }
    }
}
