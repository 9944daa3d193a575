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

		// A text that is not such a cipher text is deciphered all the same, as a cipher does: its base64 or else its own bytes,
		// cut to whole blocks (two at least, zero-filled), the first the IV; it comes back garbled, never whole, and the game's
		// own checks judge it.
		public string Decrypt_CBC(string cipherText)
		{
			byte[] all;
			try
			{
				all = Convert.FromBase64String(cipherText);
			}
			catch (FormatException)
			{
				all = Encoding.UTF8.GetBytes(cipherText);
			}
			Array.Resize(ref all, Math.Max(16, all.Length / 8 * 8));
			try
			{
				return Encoding.UTF8.GetString(Run(false, all[..8], all, 8));
			}
			catch (InvalidCipherTextException)
			{
				BufferedBlockCipher raw = new BufferedBlockCipher(new CbcBlockCipher(new BlowfishEngine()));
				raw.Init(false, new ParametersWithIV(key, all[..8]));
				return Encoding.UTF8.GetString(raw.DoFinal(all, 8, all.Length - 8));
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
