/*
 * Request body for the set-property call: an assembly identifier plus key/value pairs.
 */
namespace SYDEVIK.API;

public class SetPropertyModel
{
    public string Dll { get; set; }
    public List<KeyValuePair<string, string>> keyValues { get; set; }
}
