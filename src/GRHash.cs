using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Save keys are stored as a one-way hash (MD5 as hex), the same on every run.
/// </summary>
public class GRHash
{
	public static string GetHash(string key)
	{
		return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(key))).ToLowerInvariant();
	}
}
