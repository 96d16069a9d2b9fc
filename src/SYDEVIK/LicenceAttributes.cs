/*
 * A key/value pair, carried in lists by LicenceToken.Links.
 */
namespace SYDEVIK
{
    public class LicenceAttributes
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
