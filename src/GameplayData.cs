/*
 * Carries the category, target word and saved letter order that the gameplay screen starts from.
 */
using System.Collections.Generic;

public class GameplayData {
	public string categoryId;
	public string wordTarget;
	public List<char> charsInSameOrder = new List<char>();
}
