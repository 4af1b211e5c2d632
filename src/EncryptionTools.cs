/*
 * Static string helpers. Encrypt and Decrypt run Triple DES in ECB mode with PKCS7 padding and
 * carry the ciphertext as Base64, so Decrypt reverses Encrypt only with the same key. EncryptMD5
 * and GetSHA512 return lowercase hexadecimal digests.
 */
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using System;

public class EncryptionTools : MonoBehaviour {

	// Use this for initialization

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public static string Encrypt(string input, string key)
	{
		byte[] inputArray = UTF8Encoding.UTF8.GetBytes(input);
		TripleDESCryptoServiceProvider tripleDES = new TripleDESCryptoServiceProvider();
		// The key is the UTF-8 bytes of the string; Triple DES accepts only 16- or 24-byte keys,
		// so any other length makes this assignment throw.
		tripleDES.Key = UTF8Encoding.UTF8.GetBytes(key);
		tripleDES.Mode = CipherMode.ECB;
		tripleDES.Padding = PaddingMode.PKCS7;
		ICryptoTransform cTransform = tripleDES.CreateEncryptor();
		byte[] resultArray = cTransform.TransformFinalBlock(inputArray, 0, inputArray.Length);
		tripleDES.Clear();
		return Convert.ToBase64String(resultArray, 0, resultArray.Length);
	}

	public static string Decrypt(string input, string key)
	{
		// Input that is not valid Base64 throws here, before any decryption.
		byte[] inputArray = Convert.FromBase64String(input);
		TripleDESCryptoServiceProvider tripleDES = new TripleDESCryptoServiceProvider();
		tripleDES.Key = UTF8Encoding.UTF8.GetBytes(key);
		tripleDES.Mode = CipherMode.ECB;
		tripleDES.Padding = PaddingMode.PKCS7;
		ICryptoTransform cTransform = tripleDES.CreateDecryptor();
		byte[] resultArray = cTransform.TransformFinalBlock(inputArray, 0, inputArray.Length);
		tripleDES.Clear();
		return UTF8Encoding.UTF8.GetString(resultArray);
	}
	
	public static string EncryptMD5(string input)
	{			
		MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
		// The input is hashed as ASCII bytes, so each non-ASCII character becomes '?' before
		// hashing.
		md5.ComputeHash(System.Text.Encoding.ASCII.GetBytes(input));
		byte[] hash = md5.Hash;
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		for (int i = 0; i < hash.Length; i++)
		{
			// Each byte becomes two hex digits, giving 32 characters for MD5's 16 bytes.
			sb.Append(hash[i].ToString("x2"));
		}
		return sb.ToString();
	}

	private static string GetSHA512(string text)
	{
		UnicodeEncoding UE = new UnicodeEncoding();
		byte[] hashValue;
		// UnicodeEncoding is UTF-16, so this digest differs from one taken over UTF-8 bytes; the
		// 64-byte hash becomes 128 hex characters.
		byte[] message = UE.GetBytes(text);

		SHA512Managed hashString = new SHA512Managed();
		string hex = "";
		hashValue = hashString.ComputeHash(message);
		foreach (byte x in hashValue)
		{
			hex += String.Format("{0:x2}", x);
		}
		return hex;
	}
}
