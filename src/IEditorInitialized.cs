/// <summary>
/// Implementers supply one parameterless method, EditorInitialize, which returns nothing.
/// </summary>
public interface IEditorInitialized {
	void EditorInitialize();
}
