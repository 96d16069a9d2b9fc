/*
 * Contract for turning a byte array into a string representation.
 */
namespace DeviceId
{
    public interface IByteArrayEncoder
    {
        string Encode(byte[] bytes);
    }
}
