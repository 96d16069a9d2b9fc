/*
 * Runs a licensed object through LicenceManager. It validates the object, prints each capability's
 * key and value, and then records a "started" tracking entry stamped with the current time in
 * round-trip ("o") format. Any exception ends the run with a refusal message.
 */
using System.Runtime.InteropServices;
using SYDEVIK;

[assembly: Guid("5b0c2f0e-8d6a-4c1e-9a57-3f4e2d1b7c90")]

namespace Example
{
    // Stands for a licensed DLL: it checks its own licence through LicenceManager.
    public class Program
    {
        public static void Main()
        {
            var licensed = new Program();
            try
            {
                Console.WriteLine("Validate : " + LicenceManager.Validate(licensed));
                foreach (var capability in LicenceManager.GetCapabilities(licensed))
                {
                    Console.WriteLine("Capability : " + capability.Key + " = " + capability.Value);
                }
                Console.WriteLine("AddTracking : " + LicenceManager.AddTracking(licensed, "started", DateTime.Now.ToString("o")));
            }
            catch (Exception ex)
            {
                // The inner exception is preferred because a failed licence check can arrive
                // wrapped in TypeInitializationException, as LicenceManagerTests shows.
                Console.WriteLine("Licence refused : " + (ex.InnerException ?? ex).Message);
            }
        }
    }
}
