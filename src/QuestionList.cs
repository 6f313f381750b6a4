using System.Collections.Generic;

/// <summary>
/// The questions of the chosen topic that are not asked yet.
/// </summary>
public static class QuestionList {
    public static List<Question> buffer = new List<Question>();
}
