// Stand-in for the BlowFishCS cipher class: Blowfish-CBC from BouncyCastle.Cryptography, adapted to strings (key = the key string's UTF-8 bytes).
// The cipher text is base64, so that a whole save fits the 9392 characters SaveDataManager reads back.
using System;
using System.Security.Cryptography;
using System.Text;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Modes;
using Org.BouncyCastle.Crypto.Paddings;
using Org.BouncyCastle.Crypto.Parameters;

namespace BlowFishCS
{
	public class BlowFish
	{
		static readonly Encoding strictUtf8 = new UTF8Encoding(false, true);

		readonly KeyParameter key;

		public BlowFish(string key)
		{
			this.key = new KeyParameter(Encoding.UTF8.GetBytes(key));
		}

		// UTF-8 text, PKCS7 padded, a random 8-byte IV in front, as base64.
		public string Encrypt_CBC(string plainText)
		{
			byte[] iv = RandomNumberGenerator.GetBytes(8);
			byte[] body = Run(true, iv, Encoding.UTF8.GetBytes(plainText), 0);
			byte[] all = new byte[iv.Length + body.Length];
			iv.CopyTo(all, 0);
			body.CopyTo(all, iv.Length);
			return Convert.ToBase64String(all);
		}

		// null when the text is not such a cipher text (bad base64, length, padding or UTF-8).
		public string Decrypt_CBC(string cipherText)
		{
			try
			{
				byte[] all = Convert.FromBase64String(cipherText);
				if (all.Length < 16 || all.Length % 8 != 0)
					return null;
				return strictUtf8.GetString(Run(false, all[..8], all, 8));
			}
			catch (Exception e) when (e is FormatException || e is InvalidCipherTextException || e is DecoderFallbackException)
			{
				return null;
			}
		}

		byte[] Run(bool encrypt, byte[] iv, byte[] input, int offset)
		{
			PaddedBufferedBlockCipher cipher = new PaddedBufferedBlockCipher(new CbcBlockCipher(new BlowfishEngine()), new Pkcs7Padding());
			cipher.Init(encrypt, new ParametersWithIV(key, iv));
			return cipher.DoFinal(input, offset, input.Length - offset);
		}
	}
}
