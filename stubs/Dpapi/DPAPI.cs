// Stand-in for the com.obviex DPAPI helper class, which can't be had: the members the wiki deploy
// tools call, over the framework's ProtectedData (Mono keeps the user key under ~/.config/.mono).
using System;
using System.Security.Cryptography;
using System.Text;

namespace com.obviex
{
  public class DPAPI
  {
    public enum KeyType { UserKey = 1, MachineKey }

    /// <summary>Encrypts the text with the user's or the machine's key and the entropy; returns Base64.</summary>
    public static string Encrypt(KeyType keyType, string plainText, string entropy)
    {
      byte[] data = ProtectedData.Protect(Encoding.UTF8.GetBytes(plainText ?? string.Empty),
        Encoding.UTF8.GetBytes(entropy ?? string.Empty),
        keyType == KeyType.MachineKey ? DataProtectionScope.LocalMachine : DataProtectionScope.CurrentUser);
      return Convert.ToBase64String(data);
    }

    /// <summary>Decrypts Base64 text made by Encrypt with the same entropy.</summary>
    public static string Decrypt(string cipherText, string entropy, out string description)
    {
      description = string.Empty;
      byte[] protectedData = Convert.FromBase64String(cipherText);
      byte[] entropyBytes = Encoding.UTF8.GetBytes(entropy ?? string.Empty);
      byte[] data;
      try
      {
        data = ProtectedData.Unprotect(protectedData, entropyBytes, DataProtectionScope.CurrentUser);
      }
      catch (CryptographicException)
      {
        data = ProtectedData.Unprotect(protectedData, entropyBytes, DataProtectionScope.LocalMachine);
      }
      return Encoding.UTF8.GetString(data);
    }
  }
}
