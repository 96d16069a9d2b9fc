/*
 * Loads licence entries for the process once and answers whether an assembly is licensed, matching
 * assemblies by their GuidAttribute. The static constructor runs on first use of the class. It
 * writes the hardware id to hwid.lic beside the assembly, asks the server to authorise this
 * machine and caches the encrypted reply in key.lic. It then decrypts the reply with a key cut
 * from the hardware id and parses the result as a LicenceToken list. If any step fails, it falls
 * back to the cached key.lic and keeps only entries whose HWID matches. If that also fails, the
 * constructor throws, and the type then fails with TypeInitializationException for the rest of the
 * process.
 */
using SYDEVIK.API;
using SYDEVIK.Helpers;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.Json;

namespace SYDEVIK;

public static class LicenceManager
{
    /// <summary>
    /// Assembly location with the DLL file name removed, used as the folder for hwid.lic and
    /// key.lic.
    /// </summary>
    static string path = "";
    static List<LicenceToken> Licences { get; set; }
    /// <summary>
    /// Rebuilt from hardware on every read, and read several times during initialisation.
    /// </summary>
    public static string SID
    {
        get
        {
            return WindowsHelper.GetSidString();
        }
    }
    /// <summary>
    /// Returns the 8 characters starting one third of the way into the id. For a 30-character id,
    /// step is 10 and the key is characters 10 to 17. The id must be long enough for every
    /// Substring call here, or ArgumentOutOfRangeException is thrown.
    /// </summary>
    static string GetEncKey(string id)
    {
        var step = (id.Count() / 3);
        var zero = id.Substring(0, step);
        var eight = id.Substring(step, 8);
        var fifteen = id.Substring((step * 2), step - 1);
        string value = eight;
        return value;
    }
    internal static IAuthApiV1ApiClient _apiclient { get; set; }
    static LicenceManager()
    {
        // The client sends the hardware id as its sid header.
        _apiclient = new ApiClient("https://licensing.example", SID);
        path = typeof(LicenceManager).Assembly.Location.Replace("SYDEVIK.dll", "");
        // Overwrites hwid.lic with the current hardware id each time the class initialises.
        File.WriteAllText(path + "hwid.lic", SID);
        Console.WriteLine("Sid : " + SID);

        try
        {
            // COMPUTERNAME is set on Windows and HOSTNAME on many Unix shells. "Unknown" is sent
            // if neither exists.
            string computerName = System.Environment.GetEnvironmentVariable("COMPUTERNAME")
                     ?? System.Environment.GetEnvironmentVariable("HOSTNAME")
                     ?? "Unknown";

            var api = _apiclient.Authorize(new AuthorizeModel()
            {
                pcname = computerName
            });
            // A failure to write the cache is ignored, so online validation still continues.
            try
            {
                File.WriteAllText(path + "key.lic", api.data);
            }
            catch (System.Exception ex)
            {
            }
            // Unlike the file fallback, the online result is not filtered by HWID.
            var lic = Encryption.Decrypt(api.data, GetEncKey(SID));
            Licences = System.Text.Json.JsonSerializer.Deserialize<List<LicenceToken>>(lic);
            Console.WriteLine("Api result : lic validated");
        }
        catch (System.Exception ex)
        {
            // Any failure above, whether from the network, decryption or parsing, switches to the
            // cached file.
            try
            {
                string apifile = File.ReadAllText(path + "key.lic");

                var lic = Encryption.Decrypt(apifile, GetEncKey(WindowsHelper.GetSidString()));
                Licences = System.Text.Json.JsonSerializer.Deserialize<List<LicenceToken>>(lic);
                // Keeps only the entries issued to this machine, so a key.lic copied from
                // elsewhere yields no licences.
                Licences = Licences.Where(x => x.HWID == SID).ToList();
                Console.WriteLine("Api result : lic loaded from file");
            }
            catch (System.Exception ex2)
            {
                // The message carries the online failure's message chain, not the file-path error.
                throw new ApplicationException("unable to communicate with server and license key is not valid. Please make sure you are connected to the internet " + ex.GetFullMessage());
            }
        }
    }
    /// <summary>
    /// Joins messages down the InnerException chain, e.g. "A --&gt; B --&gt; C".
    /// </summary>
    private static string GetFullMessage(this Exception ex) =>
    ex.InnerException == null
        ? ex.Message
        : ex.Message + " --> " + ex.InnerException.GetFullMessage();
    /// <summary>
    /// Reads the GuidAttribute of the assembly that declares the item's type. If the assembly has
    /// none, indexing [0] throws IndexOutOfRangeException.
    /// </summary>
    public static string GetGuid(object item)
    {
        Assembly assemblyA = item.GetType().Assembly;
        var attribute = (GuidAttribute)assemblyA.GetCustomAttributes(typeof(GuidAttribute), true)[0];
        string id = attribute.Value;
        return id;
    }
    /// <summary>
    /// Looks only at the first entry carrying this assembly's GUID. It returns true if that entry
    /// is unexpired and throws if it has expired, even when a later entry is still valid. It
    /// returns false when there is no entry or licences were never loaded.
    /// </summary>
    public static bool Validate(object item)
    {
        string guid = GetGuid(item);
        if (Licences == null)
            return false;
        var cap = Licences.FirstOrDefault(x => x.DllIdentifier == guid);
        if (cap != null && cap.ExpiryDate >= DateTime.Now)
        {
            return true;
        }
        else if (cap != null && cap.ExpiryDate < DateTime.Now)
        {
            throw new Exception("Licence Expired for " + guid);
        }
        else return false;
    }
    /// <summary>
    /// Sends one key/value pair for the item's assembly. Any failure, including a missing
    /// GuidAttribute, returns false instead of throwing.
    /// </summary>
    public static bool AddTracking(object item, string key, string value)
    {
        try
        {
            string guid = GetGuid(item);
            _apiclient.SetProperty(new SetPropertyModel()
            {
                Dll = guid,
                keyValues = new List<KeyValuePair<string, string>>()
            {
                new KeyValuePair<string, string>(key, value),
            }
            });
            return true;
        }
        catch (Exception ex)
        {
            return false;
        }

    }
    /// <summary>
    /// Merges the Links of every unexpired entry for the assembly into one list. Unlike Validate,
    /// an expired entry is skipped rather than thrown on.
    /// </summary>
    public static List<LicenceAttributes> GetCapabilities(object item)
    {
        string guid = GetGuid(item);
        if (Licences == null)
            return new List<LicenceAttributes>();
        var matches = Licences.Where(x => x.DllIdentifier == guid && x.ExpiryDate >= DateTime.Now);
        return matches.SelectMany(x => x.Links).ToList();
    }
}
