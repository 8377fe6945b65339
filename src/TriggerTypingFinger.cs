/*
 * Turns a hand's typing animation on while a Hand-tagged collider is inside this trigger, and off
 * when it leaves.
 */
using UnityEngine;

public class TriggerTypingFinger : MonoBehaviour
{
	void Start()
	{

	}

	void Update()
	{

	}

	void OnTriggerEnter( Collider other )
	{
		if( other.tag == "Hand" )
		{
			other.GetComponent<handScript>().SetTyping( true );
		}
	}

	void OnTriggerExit( Collider other )
	{
		if( other.tag == "Hand" )
		{
			other.GetComponent<handScript>().SetTyping( false );
		}
	}
}
