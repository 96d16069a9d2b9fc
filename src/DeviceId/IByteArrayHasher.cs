/*
 * Contract for mapping an input byte array to a hashed byte array.
 */
namespace DeviceId
{
    public interface IByteArrayHasher
    {
        byte[] Hash(byte[] bytes);
    }
}
