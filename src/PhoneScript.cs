using UnityEngine;
using System.Collections.Generic;

public class PhoneScript : MonoBehaviour
{
	/// <summary>
	/// Contacts are stored as plain strings, and the list starts empty.
	/// </summary>
	List<string> contacts = new List<string>();

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
