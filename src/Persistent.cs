/*
 * Gives a MonoBehaviour type a shared Instance: the first scene object of that type, found lazily
 * and cached statically.
 */
using System;
using UnityEngine;
public class Persistent<Type> : MonoBehaviour where Type : MonoBehaviour {
	protected static Type instance;
	
	public static Type Instance {
		  
		get {
			if (instance == null) {
				instance = (UnityEngine.Object.FindObjectOfType (typeof(Type)) as Type);
			}
			
			return instance;
		}
	}

    

}
