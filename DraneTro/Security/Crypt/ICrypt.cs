/*
 * Encrypts text to bytes and decrypts bytes back to text.
 */
namespace DraneTro.Security.Crypt {
    public interface ICrypt {
        byte[] Encrypt(string text);
        string Decrypt(byte[] data);
    }
}
