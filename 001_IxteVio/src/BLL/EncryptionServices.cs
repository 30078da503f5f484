using System;
using System.Security.Cryptography;
using System.Text;

namespace IxteVio.BLL
{
	/// <summary>
	/// Checks registration keys. A key is the publisher's RSA signature (SHA-256, base 64) of the
	/// application id and the user name; only the public half of the key pair is here, so keys
	/// can be checked but not made.
	/// </summary>
	internal class EncryptionServices
	{
		private const string PublicKey =
			"<RSAKeyValue><Modulus>" +
			"ia7uodfD3wRdQ1Ffvq/4w7NEDvUmlpBGjPRAU92nt1JRCf4YRDmIqNcNkpkFUGDWAdjKHamRt4iPsoqbPLIQ" +
			"LhNqtWfKycR4SLKTIyT1XAj0qKYgVUURKAoeC2lJHVEEFUB4ZsP8yFgeAMwOoQQ99lSehgd5CV3UVj81+6Pw" +
			"Yynzk331RBDL4XMwY2D6GFR0D8UXHcbsIx2bmrQspyHyNbqq/Ca7AGMI5rrenfQA+RjmnALS5cb1WuQATIV9" +
			"6zWp8Iq5DoiJ/a8bhD10iCGt2Xhn+7veBvRdWnR2G6LSyPxh3yymfRcu9TxmyT0RL3vW+XyU4GV3Ffqk+dGK" +
			"dMSJRw==" +
			"</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";

		/// <summary>
		/// True when key is the signature of appId and name; a missing or malformed key is false.
		/// </summary>
		public static bool ValidLicenseKey(Guid appId, string name, string key)
		{
			if(name == null || key == null) return false;
			try
			{
				byte[] signature = Convert.FromBase64String(key.Trim());
				byte[] data = Encoding.UTF8.GetBytes(appId.ToString("D").ToUpperInvariant() + "|" + name.Trim());
				using(RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
				{
					rsa.FromXmlString(PublicKey);
					return rsa.VerifyData(data, "SHA256", signature);
				}
			}
			catch(Exception)
			{
				// Not base 64, or not a signature of this key's size.
				return false;
			}
		}
	}
}
