/*
 * Records an MD5 fingerprint of the application's config file in the LocalMachine registry, and
 * later checks the file against it. The file's folder comes from the AppPath value, and the
 * 32-hex-character hash has its two halves swapped before it is stored. Checking swaps the stored
 * string back and compares it with a fresh hash of the file.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;

namespace Ixtevik.DTV_X.Model 
{
	class CCCheck
	{
		/// <summary>
		/// The index into this array is also the registry value name, so entry 0 is stored under
		/// the value "0".
		/// </summary>
		private static readonly string[] m_hashFileNameFromIdx = {"StationTV_S.exe.config"}; 
		private static readonly string m_hashKey = @"SOFTWARE\IXTEVIK\StationTV_S\StationTVSData";
		private static readonly string m_stvxKey = @"SOFTWARE\IXTEVIK\StationTV_S\"; 

		#region public メソッド

		public static bool WriteHashValue()
		{ 
			bool ret = CCCheck.SetData(0);
			if( ret == false )
			{
				return false;
			}		
			return true;
		}

		public static bool IsCData()
		{
			for( int i=0; i<m_hashFileNameFromIdx.Length; i++ )
			{
				if( GetData(i) != GetFileHash(i) )
				{
					return false;
				}
			}   
			return true;
		}

		#endregion
		
		#region プライベートメソッド

		private static string GetData(int idx)
		{
			string hashVal = GetRegistryVaule(m_hashKey, idx.ToString()) as string;
			// A missing value becomes empty, and RotateHash also maps an empty string to empty.
			if (hashVal == null) hashVal = String.Empty;
			return RotateHash(hashVal);
		}

		private static bool SetData(int idx)
		{
			string hash = CCCheck.GetFileHash(idx);
			if( hash == String.Empty )
			{
				return false;
			}

			string newStr = CCCheck.RotateHash(hash);
			if(newStr == String.Empty)
			{
				return false;
			}

			return SetRegistryValue( m_hashKey, idx.ToString(), newStr );  	
		}

		private static string RotateHash(string str)
		{		
			StringBuilder newStr = new StringBuilder();
			// Only 32-character strings, the length of a hex MD5, are rotated: "0123456789abcdef"
			// followed by "fedcba9876543210" comes back with those halves swapped, and rotating
			// again restores the original.
			if(str.Length != 32)
			{
				return String.Empty;
			}
			newStr.Append(str.Substring(16, 16));
			newStr.Append(str.Substring(0, 16));	 
			return newStr.ToString();
		}

		private static string GetFileHash(int idx)
		{
			if( idx >= m_hashFileNameFromIdx.Length )
			{
				return String.Empty;
			}
			
			try
			{
				string path = GetRegistryVaule(m_stvxKey, "AppPath") as string;

				// A missing AppPath leaves path null, so Path.Combine throws and the catch returns
				// empty.
				string fname = Path.Combine(path, m_hashFileNameFromIdx[idx]);
				return CalcMD5(fname);
			}
			catch( Exception  )
			{
				return String.Empty;
			}

		}

		private static string CalcMD5(string fileName)
		{			
			byte[] hashValue;
			using (MD5CryptoServiceProvider md5CSP = new MD5CryptoServiceProvider())
			using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
			{
				hashValue = md5CSP.ComputeHash(fs);
			}
			StringBuilder buf = new StringBuilder();			
			foreach (byte b in hashValue)
			{
				// "x2" gives two lowercase hex digits per byte, so the 16 MD5 bytes yield the 32
				// characters that RotateHash requires.
				buf.Append(b.ToString("x2"));
			}
			return buf == null ? String.Empty : buf.ToString();
		}

		private static object GetRegistryVaule(string rKeyName , string valueName)
		{
			object retVal = null;

			try
			{
				RegistryKey key = Registry.LocalMachine.OpenSubKey(rKeyName);
				// OpenSubKey returns null for a missing key, so this line then throws and the
				// catch returns null.
				retVal = key.GetValue(valueName);
				key.Close();
			} 
			catch(Exception)
			{
				return null; 
			}

			return retVal;
		}

		private static bool SetRegistryValue(string rKeyName, string rValueName,object rVal)
		{
			try
			{
				RegistryKey key = Registry.LocalMachine.OpenSubKey(rKeyName, true);
				if(key != null)
				{
					key.SetValue(rValueName, rVal);
					key.Close();
					return true;
				}
				else
				{
					key = Registry.LocalMachine.CreateSubKey(rKeyName);
					if (key != null)
					{
						key.SetValue(rValueName, rVal);
						key.Close();
						return true;	
					}
				}
			}
			catch(Exception)
			{
				return false;
			}
			return true;
		}

		#endregion
	}
}
