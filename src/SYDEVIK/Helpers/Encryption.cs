using System.Security.Cryptography;
using System.Text;

namespace SYDEVIK.Helpers;

internal class Encryption
{
    /// <summary>
    /// Decrypts Base64 DES ciphertext. The UTF-8 bytes of publickey are the key and the fixed
    /// string is the IV, so each must be exactly 8 bytes.
    /// </summary>
    internal static string Decrypt(string textToDecrypt, string publickey)
    {
        //the return value
        string resValue = "";

        //our ENC key........
        string _key = "CHANGEME";

        //byte array to hold our key value.......
        byte[] _keyArryay = new byte[0];

        _keyArryay = Encoding.UTF8.GetBytes(_key);
        byte[] _publicArray = new byte[0];
        _publicArray = Encoding.UTF8.GetBytes(publickey);
        //define our streams and encrypton objects...
        MemoryStream _msStream = null;
        CryptoStream _csStream = null;

        //byte array to hold the result
        byte[] _toDecryptArray = new byte[textToDecrypt.Replace(" ", "+").Length];
        // Spaces are read back as '+', the character that URL form decoding turns into a space.
        _toDecryptArray = Convert.FromBase64String(textToDecrypt.Replace(" ", "+"));


        //our encryptor object..
        using (var _decryptor = new DESCryptoServiceProvider())
        {

            //attempt to decrypt it........
            _msStream = new MemoryStream();

            _csStream = new CryptoStream(_msStream, _decryptor.CreateDecryptor(_publicArray, _keyArryay),
                CryptoStreamMode.Write);
            _csStream.Write(_toDecryptArray, 0, _toDecryptArray.Length);
            // Removes the padding; a wrong key or corrupt input throws here.
            _csStream.FlushFinalBlock();
            var encoding = System.Text.Encoding.UTF8;
            resValue = encoding.GetString(_msStream.ToArray());
        }

        return resValue;
    }
}
