/// <summary>
/// Wraps the gameplay data handed to the incorrect screen so that a retry can reuse it.
/// </summary>
public class IncorrectData {
	public GameplayData gData;
}
