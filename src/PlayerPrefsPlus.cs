/*
 * Keeps one persistent instance that wraps P31Prefs storage: each value is binary-serialized,
 * Base64-encoded and stored as a string under its key. The typed setters turn values into strings
 * before saving. The typed getters deserialize the stored value back to a string and parse it,
 * returning a default when the key is missing or empty. SetupNewDatabase writes starting values
 * for the first maxKeys entries of EKeys. Callers read Instance, which stays null until Awake has
 * run on some instance.
 */
using Prime31;
using System.Runtime.Serialization.Formatters.Binary;
using System;
using System.IO;
using UnityEngine;

public class PlayerPrefsPlus : MonoBehaviour
{
	/// <summary>
	/// Number of EKeys values, counted from 0, that SetupNewDatabase and DisplayAll walk through.
	/// </summary>
	private const int maxKeys = 16;

	private static PlayerPrefsPlus _instance;
	private BinaryFormatter bf = new BinaryFormatter();

	void Awake()
	{
		// The first instance to wake becomes the singleton and survives scene loads; any later
		// copy destroys its own GameObject.
		if(Instance==null)
		{
			DontDestroyOnLoad(this.gameObject);
			Instance=this;	
		}
		else if(Instance!=this)
		{
			Destroy(this.gameObject);
		}
	}

	public static PlayerPrefsPlus Instance
	{
		get
		{
			return _instance;
		}
		
		private set
		{
			_instance = value;
		}
	}
	
	private void Save(string prefKey, object serializableObject)
	{
		MemoryStream memoryStream = new MemoryStream();
		bf.Serialize(memoryStream, serializableObject);
		// Base64 turns the serialized bytes into text so they fit in a string preference.
		string serializedString = System.Convert.ToBase64String(memoryStream.ToArray());
		
		P31Prefs.setString(prefKey, serializedString);
	} 
	
	private string Load(string prefKey)
	{
		string strPref = P31Prefs.getString(prefKey);
		if (string.IsNullOrEmpty(strPref))
		{
			return null;
		}
		MemoryStream memoryStream = new MemoryStream(System.Convert.FromBase64String(strPref));
		// Calling ToString on the deserialized object lets each typed getter parse the stored
		// value as text.
		return bf.Deserialize(memoryStream).ToString();
	}

	private object LoadObject(string prefKey)
	{
		string strPref = P31Prefs.getString(prefKey);
		
		if(string.IsNullOrEmpty(strPref))
		{
			return null;
		}
		
		MemoryStream memoryStream = new MemoryStream(Convert.FromBase64String(strPref));
		return bf.Deserialize(memoryStream);
	}
	
	#region Easy Tear Wrapper Methods
	public void SetString(string prefKey, string value)
	{
		Save(prefKey, value);
	}
	
	public string GetString(string prefKey)
	{
		// A missing key comes back as an empty string rather than null.
		string value = Load(prefKey);
		
		if (string.IsNullOrEmpty(value))
		{
			return string.Empty;
		}
		
		return value;
	}
	
	public void SetObject(string prefKey, object obj)
	{
		Save(prefKey, obj);
	}
	
	public object GetObject(string prefKey)
	{
		object obj = LoadObject(prefKey);
		
		if (obj == null)
		{
			return null;
		}
		
		return obj;
	}
	
	public void SetInt(string prefKey, int value)
	{
		SetString(prefKey, value.ToString());
	}
	
	public int GetInt(string prefKey)
	{
		string value = Load(prefKey);
		
		if (string.IsNullOrEmpty(value))
		{
			return 0;
		}
		
		// Example: SetInt(key, 5) stores the string "5", and this parses it back to 5; a missing
		// key yields 0.
		return int.Parse(value);
	}
	
	public void SetFloat(string prefKey, float value)
	{
		SetString(prefKey, value.ToString());
	}
	
	public float GetFloat(string prefKey)
	{	
		string value = Load(prefKey);
		
		if (string.IsNullOrEmpty(value))
		{
			return 0;
		}
		
		return float.Parse(value);
	}
	
	public void SetBool(string prefKey, bool value)
	{
		SetString(prefKey, value.ToString());
	}
	
	public bool GetBool(string prefKey)
	{	
		string value = Load(prefKey);
		
		if (string.IsNullOrEmpty(value))
		{
			return false;
		}
		
		return bool.Parse(value);
	}
	
	/// <summary>
	/// Dangerous method. Use this to delete all keys
	/// </summary>
	public void DeleteAllKeys()
	{		
		PlayerPrefs.DeleteAll();
	}

	/* * * Game method * * */


	public void SetupNewDatabase()
	{
		// Each index is cast to EKeys so that its name becomes the key; any key not matched below
		// starts as "0".
		for(int i=0; i<maxKeys;++i)
		{
			if(i==(int)EKeys.KEY_MUSIC)
			{
				SetString(((EKeys)i).ToString(),"false");
			}
			else if(i==(int)EKeys.KEY_VERSION)
			{
				SetString(((EKeys)i).ToString(),1112.ToString());
			}
			else if(i==(int)EKeys.KEY_SFX)
			{
				SetString(((EKeys)i).ToString(),"true");
			}
			else if(i==(int)EKeys.KEY_VIBRATE)
			{
				SetString(((EKeys)i).ToString(),"true");
			}
			else if(i==(int)EKeys.KEY_ADS)
			{
				SetString(((EKeys)i).ToString(),"false");
			}
			else if(i==(int)EKeys.KEY_FIRSTTIME || i==(int)EKeys.KEY_REFERRAL_CODE)
			{
				// An empty referral code is the state GetReferralCode keeps polling on until a
				// value is written.
				SetString(((EKeys)i).ToString(),string.Empty);
			}
			else if(i==(int)EKeys.KEY_POPUP_NEW)
			{
				SetString(((EKeys)i).ToString(),"true");
			}
			else if(i==(int)EKeys.KEY_POPUP_NEW2 || i==(int)EKeys.KEY_SHOW_ADS || i==(int)EKeys.KEY_SHOW_TUTORIAL)
			{
				SetString(((EKeys)i).ToString(),"true");
			}
			else
			{
				SetString(((EKeys)i).ToString(),"0");
			}
		}
	}

	public void SetupOldDatabase()
	{
		Instance.SetString (EKeys.KEY_VERSION.ToString (), 1112.ToString ());
	}

	public void DisplayAll()
	{
		for (int i=0;i<maxKeys;++i)
		{
			Debug.Log(((EKeys)i).ToString()+" "+GetString(((EKeys)i).ToString()));
		}
	}

	/* * * Game method * * */

	#endregion
}
