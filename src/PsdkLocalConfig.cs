/*
 * Reads typed values from a nested dictionary config by key path. Get walks one dictionary level
 * per key. Each typed getter returns the found value only when its runtime type matches exactly,
 * and otherwise returns the default.
 */
using UnityEngine;
using System.Collections.Generic;
using JsonOrg;


public class PsdkLocalConfig
{	

	private Dictionary<string, object> _psdkConfig;

	public PsdkLocalConfig(string json)
	{
		_psdkConfig = Json.Deserialize(json) as Dictionary<string, object>;
	}

	public string GetString(string[] path, string def)
	{
		object obj=Get(path);
		if (obj != null && obj.GetType() == typeof(string)) {
			return (string)obj;
		}
		return def;
	}

	public long GetLong(string[] path, long def)
	{
		object obj=Get(path);
		// Because the type must match exactly, a number stored as int or double returns def.
		if (obj != null && obj.GetType() == typeof(long)) {
			return (long)obj;
		}
		return def;
	}

	public bool GetBool(string[] path, bool def)
	{
		object obj=Get(path);
		if (obj != null && obj.GetType() == typeof(bool)) {
			return (bool)obj;
		}
		return def;
	}

	public List<object> GetArray(string[] path)
	{
		object obj = Get (path);
		if (obj != null && obj.GetType () == typeof(List<object>)) {
			return (List<object>)obj;
		}
		return null;
	}

	public object Get(string[] path)
	{
		return  Get (path, _psdkConfig, 0);
	}


	/// <summary>
	/// Each level must be exactly a Dictionary&lt;string, object&gt; that holds the key. For
	/// example, path {"a","b"} returns config["a"]["b"]; a missing key or a non-dictionary level
	/// gives null. A null _psdkConfig or a null value partway along the path throws on GetType.
	/// </summary>
	private object Get(string[] path, object obj, int i)
	{
		if (i == path.Length - 1) {
			if (obj.GetType () == typeof(Dictionary<string, object>)) {
				object val = null;
				if ((((Dictionary<string, object>)obj).TryGetValue (path [i], out val))) {
					return val;
				}
			}
			return null;
		} else {
			if (obj.GetType () == typeof(Dictionary<string, object>)) {
				object val = null;
				if ((((Dictionary<string, object>)obj).TryGetValue (path [i], out val))) {
					return Get (path, val, i + 1);
				}
			}
			return null;
		}
	}
}
