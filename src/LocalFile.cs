using System;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;

namespace d3check
{
	/// <summary>
	/// A file found below the install folder, named by its path relative to that folder in the
	/// Windows form that the definitions use.
	/// </summary>
	public class LocalFile
	{
		public string relativePath;
		public string folder;
		public string name;
		public bool seen;
		public bool gamecode;

		private FileInfo file;
		private string checksum;

		public LocalFile(FileInfo fi, int rootLen)
		{
			file = fi;
			name = fi.Name;
			// the definitions always use backslashes, also where the system uses '/'
			relativePath = fi.FullName.Substring(rootLen).Replace(Path.DirectorySeparatorChar, '\\').TrimStart('\\');
			folder = relativePath.Substring(0, relativePath.Length - name.Length);

			if (IsPak())
			{
				try
				{
					using (ZipArchive zip = ZipFile.OpenRead(fi.FullName))
					{
						foreach (ZipArchiveEntry entry in zip.Entries)
						{
							string ext = Path.GetExtension(entry.Name).ToLowerInvariant();
							if (ext == ".dll" || ext == ".so")
								gamecode = true;
						}
					}
				}
				catch (Exception)
				{
					// an archive that can't be read holds no game code
				}
			}
		}

		public bool IsPak()
		{
			return name.EndsWith(".pk4", StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// The MD5 digest of the file as 32 lowercase hex digits. The file is read only once.
		/// </summary>
		public string Checksum()
		{
			if (checksum == null)
			{
				using (MD5 md5 = MD5.Create())
				using (FileStream fs = file.OpenRead())
				{
					StringBuilder sb = new StringBuilder();
					foreach (byte b in md5.ComputeHash(fs))
						sb.Append(b.ToString("x2"));
					checksum = sb.ToString();
				}
			}
			return checksum;
		}
	}
}
