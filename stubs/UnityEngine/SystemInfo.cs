// Stand-in for the Unity engine: SystemInfo.
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public static class SystemInfo
	{
		public static string deviceModel
		{
			get { return "Generic Device"; }
		}

		/// A made-up id that stays the same on this machine.
		public static string deviceUniqueIdentifier
		{
			get
			{
				using (MD5 md5 = MD5.Create())
				{
					byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName));
					return BitConverter.ToString(hash).Replace("-", "").ToLowerInvariant();
				}
			}
		}

		public static string operatingSystem
		{
			get { return Environment.OSVersion.ToString(); }
		}
	}
}
