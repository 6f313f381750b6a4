using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// Reads the quiz server's answers. As in QuestionManager.WaitForRequest, an array ends at the first
/// entry whose text is empty.
/// </summary>
public static class NetworkJSONParser {
    public static IList<string> ParseSubjectResult(string text)
    {
        return ParseNames(JSON.Parse(text)["subjects"]);
    }

    public static IList<string> ParseTopicResult(string text)
    {
        return ParseNames(JSON.Parse(text)["topics"]);
    }

    /// <summary>
    /// The correct answer is kept before the four answers are shuffled.
    /// </summary>
    public static List<Question> ParseQuestionResult(string text)
    {
        JSONNode questions = JSON.Parse(text)["questions"];
        List<Question> result = new List<Question>();
        for (int j = 0; questions[j]["questionText"].Value != ""; j++)
        {
            JSONNode entry = questions[j];
            List<string> ans = new List<string> { entry["correctanswer"].Value, entry["fakeans1"].Value, entry["fakeans2"].Value, entry["fakeans3"].Value };
            result.Add(new Question(entry["questionText"].Value, QuestionManager.GetInstance().shuffle(ans), entry["correctanswer"].Value));
        }
        return result;
    }

    private static IList<string> ParseNames(JSONNode names)
    {
        List<string> result = new List<string>();
        for (int i = 0; names[i].Value != ""; i++)
        {
            result.Add(names[i].Value);
        }
        return result;
    }
}
