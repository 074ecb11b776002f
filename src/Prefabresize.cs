/*
 * Has no fields and only an empty constructor.
 */
using UnityEngine;

public class Prefabresize {

	public Prefabresize () 
	{
	}

}
