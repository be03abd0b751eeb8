/// <summary>
/// One instance per type, created on first use.
/// </summary>
public static class Singleton<T> where T : new() {
	static T s_instance;

	public static T Get()
	{
		if (s_instance == null)
		{
			s_instance = new T();
		}
		return s_instance;
	}
}
