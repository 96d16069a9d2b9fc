/*
 * Request body for the authorise call, carrying the machine's name.
 */
namespace SYDEVIK.API
{
    public class AuthorizeModel
    {
        public string pcname { get; set; }
    }
}
