using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Reversible encryption of saved values such as the best tile: AES with the 32-character key set
/// by SetMD5Key, written as Base64 text.
/// </summary>
public class EncryptionAndDecryption
{
    private static byte[] key;

    //设置密钥
    public static void SetMD5Key(string str)
    {
        key = Encoding.UTF8.GetBytes(str);
    }

    //加密
    public static string MD5Encrypt(string str)
    {
        using (Aes aes = Aes.Create())
        {
            aes.Key = key;
            return Convert.ToBase64String(aes.EncryptEcb(Encoding.UTF8.GetBytes(str), PaddingMode.PKCS7));
        }
    }

    //解密
    public static string MD5Decrypt(string str)
    {
        using (Aes aes = Aes.Create())
        {
            aes.Key = key;
            return Encoding.UTF8.GetString(aes.DecryptEcb(Convert.FromBase64String(str), PaddingMode.PKCS7));
        }
    }
}
