/*
 * Writes the English name of the current local month into a text mesh once when the component
 * starts; the default case leaves the text unchanged.
 */
using UnityEngine;

public class Stage1Calendar : MonoBehaviour
{
	public tk2dTextMesh calendarText;
	
	// Use this for initialization
	void Start ()
	{
		// The date is read only here, so the text stays as set even if the game runs into a new
		// month.
		System.DateTime date = System.DateTime.Now;
		
		switch (date.Month)
		{
		case 1:
		{
			calendarText.text = "January";
			break;
		}
		case 2:
		{
			calendarText.text = "February";
			break;
		}
		case 3:
		{
			calendarText.text = "March";
			break;
		}
		case 4:
		{
			calendarText.text = "April";
			break;
		}
		case 5:
		{
			calendarText.text = "May";
			break;
		}
		case 6:
		{
			calendarText.text = "June";
			break;
		}
		case 7:
		{
			calendarText.text = "July";
			break;
		}
		case 8:
		{
			calendarText.text = "August";
			break;
		}
		case 9:
		{
			calendarText.text = "September";
			break;
		}
		case 10:
		{
			calendarText.text = "October";
			break;
		}
		case 11:
		{
			calendarText.text = "November";
			break;
		}
		case 12:
		{
			calendarText.text = "December";
			break;
		}
		default:
		{
			break;
		}
		}
	}
}
