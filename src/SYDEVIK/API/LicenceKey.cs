/*
 * Reply from the authorise call. Its data field holds the encrypted licence list that the caller
 * stores and decrypts.
 */
namespace SYDEVIK.API
{
    public class LicenceKey
    {
        public string SID { get; set; }
        public string data { get; set; }
        public DateTime dateupdated { get; set; }
        public string version { get; set; }
    }
}
