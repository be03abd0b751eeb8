using UnityEngine;

public class SaveData {
	const string RECORD_KEY = "recordGoals";

	// Consecutive goals; only the record is saved.
	public int m_currentGoals;
	public int m_recordGoals = PlayerPrefs.GetInt(RECORD_KEY, 0);

	public void Save()
	{
		PlayerPrefs.SetInt(RECORD_KEY, m_recordGoals);
		PlayerPrefs.Save();
	}
}
