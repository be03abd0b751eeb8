// Stand-in for the analytics service, which is not here: each logged record is printed.
using UnityEngine;

public class Analytics {
	public void LogRecord(int nRecord)
	{
		Debug.Log("Analytics: record " + nRecord);
	}
}
