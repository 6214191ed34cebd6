/*
 * Static Zip and Unzip methods with empty bodies, so calls return without touching any file.
 */
using UnityEngine;


public class ZipUtil
{

	public static void Unzip (string zipFilePath, string location)
	{
	}

	public static void Zip (string zipFileName, params string[] files)
	{
	}

}
