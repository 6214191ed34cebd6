/*
 * Zip writes the named files, each under its file name, into a new archive; Unzip extracts an
 * archive into a folder, replacing files already there.
 */
using System.IO;
using System.IO.Compression;
using UnityEngine;


public class ZipUtil
{

	public static void Unzip (string zipFilePath, string location)
	{
		ZipFile.ExtractToDirectory (zipFilePath, location, true);
	}

	public static void Zip (string zipFileName, params string[] files)
	{
		using (var archive = new ZipArchive (File.Create (zipFileName), ZipArchiveMode.Create)) {
			foreach (var file in files)
				archive.CreateEntryFromFile (file, Path.GetFileName (file));
		}
	}

}
