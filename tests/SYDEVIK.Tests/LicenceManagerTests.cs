/*
 * Checks that an unlicensed machine is refused and leaves its hardware id behind. With hwid.lic
 * deleted and key.lic holding junk beside the library, Validate must fail. The hwid.lic file it
 * writes must then match the id printed after "Sid : ".
 */
using SYDEVIK;
using Xunit;

namespace SYDEVIK.Tests
{
    public class LicenceManagerTests
    {
        [Fact]
        public void UnlicensedMachineWritesItsIdAndIsRefused()
        {
            // typeof only locates the assembly and does not run LicenceManager's static
            // initialiser, so the files can be prepared before Validate first triggers it.
            var folder = Path.GetDirectoryName(typeof(LicenceManager).Assembly.Location);
            File.Delete(Path.Combine(folder, "hwid.lic"));
            File.WriteAllText(Path.Combine(folder, "key.lic"), "not a licence");
            var output = new StringWriter();
            var console = Console.Out;
            Console.SetOut(output);
            try
            {
                // The refusal comes from type initialisation, so the real ApplicationException is
                // the inner exception.
                var ex = Assert.Throws<TypeInitializationException>(() => LicenceManager.Validate(this));
                var inner = Assert.IsType<ApplicationException>(ex.InnerException);
                Assert.StartsWith("unable to communicate with server and license key is not valid", inner.Message);
            }
            finally
            {
                Console.SetOut(console);
            }
            var hwid = File.ReadAllText(Path.Combine(folder, "hwid.lic"));
            Assert.NotEmpty(hwid);
            Assert.Contains("Sid : " + hwid, output.ToString());
        }
    }
}
