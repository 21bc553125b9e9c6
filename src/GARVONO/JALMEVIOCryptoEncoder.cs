/*
 * Builds a three-part s1/s2/s3 token into a WWWForm, and separately encrypts and decrypts text
 * with DES. Each token call draws two random alphanumeric keys through KeyGenerator and
 * NextRandom. It rotates the first key, places it between the second key and its reverse, and
 * hashes that string with SHA256Encode. It then hashes the resulting hex text again with
 * MD5Encode. Both raw keys go into the form beside the digest, so anyone using the same steps can
 * rebuild s2 from s1 and s3. OldEncrypt and Decrypt share one DES setup and must stay matched in
 * mode, padding, key and text encoding.
 */
using System;
using UnityEngine;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using System.Linq;
using System.Security;
using GARVONO;

namespace GARVONO
{
    /// <summary>
    /// JALMEVIO encryption and decryption
    /// </summary>
	public class JALMEVIOCryptoEncoder
	{
		//Common data
		private string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";

		/// <summary>
		/// Builds the token form, taking game_id from the data object; it is otherwise the same as
		/// the string overload below, so a change to the derivation must be made in both.
		/// </summary>
		public WWWForm GetJALMEVIOToken(string lang, string countryId, JALMEVIODataObject UserData)
		{
			string s1;
			string s2;
			string s3;

			//First key for S2 and converted to MD5 
			string s1KeyConvert = KeyGenerator(15, 21);
			//Second key is S1 and converted to SHA256
			string s2KeyConvert = KeyGenerator(15, 21);

			// Half the key length, rounded down; with keys of 15 to 20 characters this gives 7 to
			// 10.
			int length = s1KeyConvert.Length / 2;

			string s1Middle = string.Empty;
			// The split point is rounded up to even. For example, 15 characters gives 7, which
			// becomes 8, so characters 8 to 14 move in front of characters 0 to 7. Lengths 15 to
			// 17 split at 8, and 18 to 20 split at 10.
			if ((length % 2) == 0)
			{
				s1Middle = s1KeyConvert.Substring(length) + s1KeyConvert.Substring(0, length);
			}
			else
			{
				s1Middle = s1KeyConvert.Substring(length + 1) + s1KeyConvert.Substring(0, length + 1);
			}

			//s2 frist 
			string s2Hashable = ReverseString(s2KeyConvert);

			// The order must stay exactly second key, rotated first key, reversed second key, or
			// the digest stops matching one rebuilt from s1 and s3.
			string hashS2 = s2KeyConvert + s1Middle + s2Hashable;
			string Sha256S2 = SHA256Encode(hashS2);

			// MD5 is applied to the 64-character lowercase hex text of the SHA-256 hash, not to
			// its raw bytes, giving 32 hex characters.
			string md5_of_S2 = MD5Encode(Sha256S2);

			// The names cross over: s1 carries the second key and s3 the first, so the fields
			// cannot be reordered freely.
			s1 = s2KeyConvert;
			s2 = md5_of_S2;
			s3 = s1KeyConvert;

			WWWForm form = new WWWForm();

			form.AddField("s1", s1);
			form.AddField("s2", s2);
			form.AddField("s3", s3);
			form.AddField("lang", lang);
			form.AddField("country_id", countryId);
			form.AddField("game_id", UserData.JALMEVIOGameID);

			return form;
		}


		public WWWForm GetJALMEVIOToken(string lang, string countryId, string gameID)
		{
			string s1;
            string s2;
            string s3;

            //First key for S2 and converted to MD5 
            string s1KeyConvert = KeyGenerator(15, 21);
            //Second key is S1 and converted to SHA256
            string s2KeyConvert = KeyGenerator(15, 21);

            int length = s1KeyConvert.Length / 2;

            string s1Middle = string.Empty;
            if ((length % 2) == 0)
            {
                s1Middle = s1KeyConvert.Substring(length) + s1KeyConvert.Substring(0, length);
            }
            else
            {
                s1Middle = s1KeyConvert.Substring(length + 1) + s1KeyConvert.Substring(0, length + 1);
            }

            //s2 frist 
            string s2Hashable = ReverseString(s2KeyConvert);

            string hashS2 = s2KeyConvert + s1Middle + s2Hashable;
            string Sha256S2 = SHA256Encode(hashS2);

            string md5_of_S2 = MD5Encode(Sha256S2);

            s1 = s2KeyConvert;
            s2 = md5_of_S2;
            s3 = s1KeyConvert;

            WWWForm form = new WWWForm();

            form.AddField("s1", s1);
            form.AddField("s2", s2);
            form.AddField("s3", s3);
            form.AddField("lang", lang);
            form.AddField("country_id", countryId);
            form.AddField("game_id", gameID);

            return form;
		}

        /// <summary>
        /// Returns the SHA-256 of the UTF-8 bytes as 64 lowercase hex characters; each byte is
        /// formatted to exactly two digits.
        /// </summary>
        public string SHA256Encode(string planeStr)
		{
			string resultString = string.Empty;

			//Create ByteEncoder Object;
			UTF8Encoding encoding = new UTF8Encoding();
			//Convert Plane String
			byte[] planeByteArray = encoding.GetBytes(planeStr);
			//Create Hash Algorithm
			System.Security.Cryptography.SHA256 sha256Hash = new SHA256Managed();
			//Hashing Data from PlaneByte to Byte
			byte[] hashedByteArray = sha256Hash.ComputeHash(planeByteArray);


			//Convert hashed Byte to String
			foreach (var bit in hashedByteArray)
			{
				// x2 pads to two lowercase digits, so a byte of 10 becomes "0a" and the output
				// length stays fixed.
				resultString += string.Format("{0,0:x2}", bit);
			}
			return resultString;
		}

		/// <summary>
		/// Same scheme as SHA256Encode but with MD5, always 32 lowercase hex characters.
		/// </summary>
		public string MD5Encode(string planeStr)
		{
			string resultString = string.Empty;


			//Create ByteEncoder Object;
			UTF8Encoding encoding = new UTF8Encoding();
			//Convert Plane String
			byte[] planeByteArary = encoding.GetBytes(planeStr);

			//Create Hash Algorithm
			System.Security.Cryptography.MD5 md5Hash = new MD5CryptoServiceProvider();

			//Hashing Data from Plane
			byte[] hashedByteArray = md5Hash.ComputeHash(planeByteArary);
			for (int i = 0; i < hashedByteArray.Length; i++)
			{
				resultString += string.Format("{0,0:x2}", hashedByteArray[i]);
			}

			return resultString;
		}

		/// <summary>
		/// maxLength is exclusive, so (15, 21) yields lengths 15 to 20; each character is drawn
		/// uniformly by index from the 62-character chars set.
		/// </summary>
		private string KeyGenerator(int minLength, int maxLength)
		{
			RandomNumberGenerator ran = RandomNumberGenerator.Create();
			string resultString = string.Empty;

			int randomLength = NextRandom(ran, minLength, maxLength);

			if (randomLength > 20)
			{
				randomLength = 20;
			}

			// Math.Max stops a negative length from reaching the array size.
			char[] result = new char[Math.Max(randomLength, 0)];
			for (int i = 0; i < result.Length; i++)
			{
				result[i] = chars[NextRandom(ran, 0, chars.Length)];
			}
			return new string(result);
		}

		/// <summary>
		/// Returns a value from minValue up to, but not including, maxValue, built from four random
		/// bytes read as an unsigned integer and reduced modulo the range.
		/// </summary>
		private static int NextRandom(RandomNumberGenerator ran, int minValue, int maxValue)
		{
			// An empty or inverted range returns minValue instead of dividing by zero.
			if (maxValue <= minValue)
			{
				return minValue;
			}

			byte[] buffer = new byte[4];
			ran.GetBytes(buffer);
			uint range = (uint)(maxValue - minValue);
			return minValue + (int)(BitConverter.ToUInt32(buffer, 0) % range);
		}

		private string ReverseString(string str)
		{
			char[] arr = str.ToArray();
			Array.Reverse(arr);
			return new string(arr);
		}

        /// <summary>
        /// Encrypts with single DES in ECB mode with PKCS7 padding and returns Base64. ECB takes no
        /// IV, so equal plaintexts always give equal output.
        /// </summary>
        public string OldEncrypt(string decryptedString)
        {

            var datStringByte = System.Text.Encoding.Default.GetBytes(decryptedString);
            var des = new DESCryptoServiceProvider();
            des.Mode = CipherMode.ECB;
            des.Padding = PaddingMode.PKCS7;
            // DES takes an 8-byte key, so this ASCII string must stay exactly eight characters.
            des.Key = Encoding.ASCII.GetBytes("CHANGEME");

            using (var stream = new MemoryStream())
            using (var crytoStream = new CryptoStream(stream,
                des.CreateEncryptor(),
                CryptoStreamMode.Write))
            {
                crytoStream.Write(datStringByte, 0, datStringByte.Length);
                // FlushFinalBlock writes the last padded block; the buffer is read only after
                // that, otherwise the final block would be missing.
                crytoStream.FlushFinalBlock();
                return Convert.ToBase64String(stream.ToArray());
            }
        }

        /// <summary>
        /// Reverses OldEncrypt: Base64 to bytes, DES-ECB decryption with PKCS7, then text in
        /// Encoding.Default, which must match the encoding OldEncrypt used.
        /// </summary>
        public string Decrypt(string encryptedString)
        {

            var des = new DESCryptoServiceProvider();
            des.Mode = CipherMode.ECB;
            des.Padding = PaddingMode.PKCS7;
            des.Key = Encoding.ASCII.GetBytes("CHANGEME");

            // Invalid Base64 throws here, before any decryption starts.
            using (var stream = new MemoryStream(System.Convert.FromBase64String(encryptedString)))
            using (var crytoStream = new CryptoStream(stream,
                    des.CreateDecryptor(),
                    CryptoStreamMode.Read))
            using (var reader = new StreamReader(crytoStream, System.Text.Encoding.Default))
            {

                return reader.ReadToEnd();
            }
        }
        
	}
}
