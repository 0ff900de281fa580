/*
 * Formats a duration given in seconds as a short clock string.
 */
using UnityEngine;

/**
* Utils class for Game
*/ 
public class GameUtils {

	#region SongNameValidator
	public static string getFormattedTimeFromSecond(double second) {
		// The value is rounded to whole milliseconds first; 75.4567 s becomes 75457 ms, which is 1
		// minute, 15 seconds and 457 ms, shown as "01:15:45".
		System.TimeSpan ts = System.TimeSpan.FromMilliseconds(System.Math.Round(second * 1000));

		string displayStr = string.Empty;

		string strMinutes = string.Format("{0:D2}",  ts.Minutes);
		string strSeconds = string.Format("{0:D2}",  ts.Seconds);	
		string strMillSecond = string.Format("{0:D3}",  ts.Milliseconds);	

		// Under a minute the minutes field is dropped, so 5.2 s gives "05:20"; milliseconds are
		// cut to two digits, not rounded.
		if (ts.Minutes > 0) {
			displayStr = strMinutes + ":" + strSeconds + ":" + strMillSecond.Substring(0, 2);
		}
		else {
			displayStr = strSeconds + ":" + strMillSecond.Substring(0, 2);
		}

		return displayStr;
	}
	#endregion
}
