using UnityEngine;
using System.Collections;
using System.Globalization;

/// <summary>
/// Base of every level piece: saves and restores its prefab name, position and z rotation.
/// </summary>
public class LevelSaveable : MonoBehaviour
{
	public virtual Hashtable GetSaveData()
	{
		Hashtable h = new Hashtable();
		h.Add("prefab", name.Replace("(Clone)", ""));
		h.Add("x", transform.position.x);
		h.Add("y", transform.position.y);
		h.Add("z", transform.position.z);
		h.Add("rot", transform.rotation.eulerAngles.z);
		return h;
	}

	/// <summary>
	/// Values come in their string form, as the level files give them.
	/// </summary>
	public virtual void SetData(Hashtable h)
	{
		transform.position = new Vector3(Parse(h["x"]), Parse(h["y"]), Parse(h["z"]));
		transform.rotation = Quaternion.Euler(0, 0, Parse(h["rot"]));
	}

	static float Parse(object value)
	{
		return float.Parse(value.ToString(), CultureInfo.InvariantCulture);
	}

	public virtual void Startup()
	{
	}

	public virtual void OnClean()
	{
	}
}
