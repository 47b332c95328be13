using System.Collections.Generic;

namespace DRAVEVIO.TELRINIA.GAC.Utilities.IO
{
	/// <summary>
	/// Two names are equal when their extensions match; null never equals anything.
	/// </summary>
	internal class FileExtensionComparer : IEqualityComparer<string>
	{

		public bool Equals(string fileName1, string fileName2)
		{
			if (fileName1 == null || fileName2 == null)
				return false;
			if (CommonUtility.GetFileExtensionName(fileName1) ==
						CommonUtility.GetFileExtensionName(fileName2))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Hashes the extension only, so names equal by extension hash alike and hash-based
		/// collections match them.
		/// </summary>
		public int GetHashCode(string fileName)
		{
			return (CommonUtility.GetFileExtensionName(fileName) ?? string.Empty).GetHashCode();
		}
	}
}
