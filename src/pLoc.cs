/*
 * Holds translation tables keyed by language, then by source text. loc looks up the current lang,
 * which is set to "Spanish", and returns the key itself when that language has no entry. Only the
 * first instance's Awake fills LOC and builds the tables.
 */
using System.Collections;
using UnityEngine;

public class pLoc : MonoBehaviour
{
	public static pLoc LOC = null;
	
	private Hashtable hDict = new Hashtable();
	
	private string lang = "Spanish";

	private void Awake()
	{
		if (LOC)
		{
			return;
		}
		LOC = this;

		init();
	}
	
	// Init
	private void init()
	{
		hDict["Spanish"] = new Hashtable();
		hDict["Italian"] = new Hashtable();
		hDict["German"] = new Hashtable();
		hDict["Russian"] = new Hashtable();
		hDict["French"] = new Hashtable();
		
		(hDict["Spanish"] as Hashtable)["loading..."] = "cargando...";
		(hDict["Italian"] as Hashtable)["loading..."] = "cargando...";
		(hDict["German"] as Hashtable)["loading..."] = "cargando...";
		(hDict["Russian"] as Hashtable)["loading..."] = "загрузка ...";
		(hDict["French"] as Hashtable)["loading..."] = "cargando...";
		
		(hDict["Spanish"] as Hashtable)["'Tap' to change direction"] = "'Toque' para cambiar la dirección";
	}
	
	// Loc
	public string loc(string key)
	{
		Hashtable hLang = hDict[this.lang] as Hashtable;

		// For example, loc("Play") returns "Play" unchanged, since no entry exists for it.
		if (hLang.ContainsKey(key) == false)
		{
			return key;
		}

		return hLang[key] as string;
	}
}
