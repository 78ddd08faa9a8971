using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class AES
{

	public static string encryptStringAES(string text){
		byte[] myIV = System.Text.Encoding.UTF8.GetBytes("YOUR_AES_IV_16CH"); // IV keys has to be 16 chars
		byte[] keyy = System.Text.Encoding.UTF8.GetBytes("YOUR_AES_KEY_16C"); // Key has to be 16 chars
		
		byte[] encrypted = EncryptStringToBytes(text, keyy, myIV);
		string json = Convert.ToBase64String(encrypted);
		
		
		
		return json;
	}
	
	public static string decryptStringAES(string text){
		byte[] myIV = System.Text.Encoding.UTF8.GetBytes("YOUR_AES_IV_16CH"); // IV keys has to be 16 chars
		byte[] keyy = System.Text.Encoding.UTF8.GetBytes("YOUR_AES_KEY_16C"); // Key has to be 16 chars
		

		byte[] encrypted = Convert.FromBase64String(text);
		string json = DecryptStringFromBytes(encrypted, keyy, myIV);
		
		
		return json;
	}

    static string DecryptStringFromBytes(byte[] cipherText, byte[] key, byte[] iv)
    {
        // Check arguments. 
        if (cipherText == null || cipherText.Length <= 0)
        {
            throw new ArgumentNullException("cipherText");
        }
        if (key == null || key.Length <= 0)
        {
            throw new ArgumentNullException("key");
        }
        if (iv == null || iv.Length <= 0)
        {
            throw new ArgumentNullException("key");
        }


        // Declare the string used to hold
        // the decrypted text.
        string plaintext = null;


        // Create an RijndaelManaged object
        // with the specified key and IV.
        using (RijndaelManaged rijAlg = new RijndaelManaged())
        {
            rijAlg.Mode = CipherMode.CBC;
            rijAlg.Padding = PaddingMode.PKCS7;
            rijAlg.FeedbackSize = 128;

            rijAlg.Key = key;
            rijAlg.IV = iv;
            // Create a decrytor to perform the stream transform.
            ICryptoTransform decryptor = rijAlg.CreateDecryptor(rijAlg.Key, rijAlg.IV);

            // Create the streams used for decryption.
            using (MemoryStream msDecrypt = new MemoryStream(cipherText))
            {
                using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                {
                    using (StreamReader srDecrypt = new StreamReader(csDecrypt))
                    {

                        // Read the decrypted bytes from the decrypting stream
                        // and place them in a string.
                        plaintext = srDecrypt.ReadToEnd();
                    }
                }
            }
        }

        return plaintext;
    }
	
	private static byte[] EncryptStringToBytes(string plainText, byte[] key, byte[] iv)
	{
		// Check arguments. 
		if (plainText == null || plainText.Length <= 0)
		{
			throw new ArgumentNullException("plainText");
		}
		if (key == null || key.Length <= 0)
		{
			throw new ArgumentNullException("key");
		}
		if (iv == null || iv.Length <= 0)
		{
			throw new ArgumentNullException("key");
		}
		byte[] encrypted;
		
		// Create an RijndaelManaged object 
		// with the specified key and IV. 
		using (RijndaelManaged rijAlg = new RijndaelManaged())
		{
			rijAlg.Mode = CipherMode.CBC;
			rijAlg.Padding = PaddingMode.PKCS7;
			rijAlg.FeedbackSize = 128;
			
			rijAlg.Key = key;
			rijAlg.IV = iv;
			
			// Create an encryptor to perform the stream transform.
			ICryptoTransform encryptor = rijAlg.CreateEncryptor(rijAlg.Key, rijAlg.IV);
			
			// Create the streams used for encryption. 
			using (MemoryStream msEncrypt = new MemoryStream())
			{
				using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
				{
					using (StreamWriter swEncrypt = new StreamWriter(csEncrypt))
					{
						
						//Write all data to the stream.
						swEncrypt.Write(plainText);
					}
					encrypted = msEncrypt.ToArray();
				}
			}
		}
		
		
		// Return the encrypted bytes from the memory stream. 
		return encrypted;
	}
}
