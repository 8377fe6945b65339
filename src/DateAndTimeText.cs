using UnityEngine;

public class DateAndTimeText : MonoBehaviour
{

	void OnEnable()
	{
		//set date and time
		string date = "DATE: "
					+ System.DateTime.Today.DayOfWeek.ToString().Substring(0, 3) + " "
					+ System.DateTime.Now.Day + "/"
					+ System.DateTime.Now.Month + "/"
					+ System.DateTime.Now.Year + " "
					+ System.DateTime.Now.TimeOfDay.Hours + ":"
					+ System.DateTime.Now.TimeOfDay.Minutes.ToString("00");

		// Uppercased so the day abbreviation matches the rest of the label.
		date = date.ToUpper();

		GetComponent<TypeEffect>().OverrideString(date);
	}
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
