/*
 * Static helpers: a log that exists only in the editor, plus string encryption and hashing that
 * return Base64 text. RSA uses a key pair held in a named key container, so decryption must use
 * the same container. DES uses a fixed key and IV, so DESDecrypt reverses DESEncrypt. DESDecrypt
 * returns null when its input is not Base64 or does not decrypt cleanly.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Text;
using System;
using System.IO;

public class Util {

	//RSA key container
	private const string KCN = "duwgeuowge"; 

	//DES key
	private const string DES_Key = "DESKEY__"; 
	private const string DES_IV = "DESIV___";

	/// <summary>
	/// Because of the Conditional attribute, calls and their argument evaluation are dropped from
	/// builds without UNITY_EDITOR.
	/// </summary>
	[System.Diagnostics.Conditional("UNITY_EDITOR")]
	public static void Log(string formatMsg, params object[] args)
	{
		Debug.Log(string.Format(formatMsg, args));	
	}
	
	/// <summary>
    /// RSA加密
    /// </summary>
    /// <param name="ConvertString">要加密的字符串</param>
    /// <returns>加密后的字符串</returns>
    public static string RSAEncrypt(string ConvertString)
    {
        RSACryptoServiceProvider RSAcryptography = new RSACryptoServiceProvider(new CspParameters() { KeyContainerName = KCN }); //创建RSACryptoServiceProvide对象
        // Encoding.Default follows the platform's default code page, so the bytes for non-ASCII
        // text depend on the machine.
        byte[] bytesEncrypt = Encoding.Default.GetBytes(ConvertString); 
        // false selects PKCS#1 v1.5 padding rather than OAEP, and the input length is limited by
        // the key size minus that padding.
        byte[] bytesCypherText = RSAcryptography.Encrypt(bytesEncrypt, false);
        return Convert.ToBase64String(bytesCypherText); 
    }

    /// <summary>
    /// RSA解密
    /// </summary>
    /// <param name="str">待解密字符串</param>
    /// <returns>返回解密后的字符串</returns>
    public static string RSADecrypt(string str)
    {
        CspParameters param = new CspParameters();
        param.KeyContainerName = KCN; //密匙容器的名称，保持加密解密一致才能解密成功

		byte[] bytesCypherText = Convert.FromBase64String(str); 
        RSACryptoServiceProvider RSAcryptography = new RSACryptoServiceProvider(param); 
		// The padding flag must match the one used for encryption.
		byte[] bytesPlainTextData = RSAcryptography.Decrypt(bytesCypherText, false);
        return Encoding.Default.GetString(bytesPlainTextData);
    }
    
    
    public static string MD5Encrypt(string originalString)
    {
        MD5 MD5cryptoservice = new MD5CryptoServiceProvider();
        byte[] oriBytes = Encoding.Default.GetBytes(originalString);
        // The 16-byte hash becomes 24 Base64 characters.
        byte[] cylBytes = MD5cryptoservice.ComputeHash(oriBytes); 
        //转为base64编码便于传输
        return Convert.ToBase64String(cylBytes);
    }
    
    /// <summary>
    /// DES加密
    /// </summary>
    /// <param name="originalString">待加密字符串</param>
    /// <returns>加密后的字符串</returns>
    public static string DESEncrypt(string originalString)
    {
        // DES takes an 8-byte key and IV, so the UTF-8 bytes of these constants must be 8 long.
        byte[] keyBytes = Encoding.UTF8.GetBytes(DES_Key);
        byte[] IVBytes = Encoding.UTF8.GetBytes(DES_IV);
        
        
        byte[] originalBytes = Encoding.UTF8.GetBytes(originalString);
        
        DESCryptoServiceProvider DEScryptography = new DESCryptoServiceProvider();
        MemoryStream ms = new MemoryStream();
        // This uses the provider's default CBC mode and PKCS7 padding. FlushFinalBlock writes the
        // padded last block before ms is read.
        CryptoStream cs = new CryptoStream(ms, DEScryptography.CreateEncryptor(keyBytes,IVBytes),CryptoStreamMode.Write);
        
        cs.Write(originalBytes, 0, originalBytes.Length);
        cs.FlushFinalBlock();
        
        string securityString = Convert.ToBase64String(ms.ToArray());
        
        cs.Close();
        ms.Close();
        
        return securityString;
    }







	public static string DESDecrypt(string securityString)
    {
        byte[] securityBytes = null;
		try {
			securityBytes = Convert.FromBase64String(securityString);
		}
		catch (Exception) {
			return null;
		}
        
        byte[] keyBytes = Encoding.UTF8.GetBytes(DES_Key);
        byte[] IVBytes = Encoding.UTF8.GetBytes(DES_IV);
        
        DESCryptoServiceProvider DEScryptography = new DESCryptoServiceProvider();
        MemoryStream ms = new MemoryStream();
        CryptoStream cs = new CryptoStream(ms, DEScryptography.CreateDecryptor(keyBytes,IVBytes),CryptoStreamMode.Write); 
        
        cs.Write(securityBytes, 0, securityBytes.Length);
		try {
			// Invalid padding, as from a wrong key or damaged data, makes this throw, and the
			// method returns null.
			cs.FlushFinalBlock();
		}
		catch (Exception) {
			ms.Close();
			return null;
		}

		string originalString = Encoding.UTF8.GetString(ms.ToArray());
		cs.Close();
        ms.Close();
        
        return originalString;
    }
}
