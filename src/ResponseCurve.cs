using UnityEngine;

/// <summary>
/// A curve through (m_inputs[i], m_values[i]), inputs ascending: linear between points, flat beyond the
/// ends.
/// </summary>
[System.Serializable]
public class ResponseCurve {
	public float[] m_inputs;
	public float[] m_values;

	public float GetValue(float fInput)
	{
		int i = 0;
		while (i < m_inputs.Length && m_inputs[i] < fInput)
		{
			i++;
		}
		if (i == 0 || i == m_inputs.Length)
		{
			return m_values[i == 0 ? 0 : i-1];
		}
		return Mathf.Lerp(m_values[i-1], m_values[i], (fInput - m_inputs[i-1])/(m_inputs[i] - m_inputs[i-1]));
	}
}
