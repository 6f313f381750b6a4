/*
 * Drives the subject and topic choice and the question panel through Game, using Game.Until to
 * wait for the quiz server's answers, which arrive over later frames. OpenQuiz is the shared
 * start: a fresh launch, a saved subject, the Subjects scene, and a wait for three buffered
 * questions with the loading indicator hidden. Cells turns the scroll panel's toggles into
 * name-and-check strings, so one assertion covers both their order and which one is checked. The
 * expected names and questions are the data the loopback QuizServer serves.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class QuizTests
{
    /// <summary>Opens the quiz and waits for the start-up chain to fill the buffer.</summary>
    static QuestionManager OpenQuiz(string savedSubject = "")
    {
        Game.Launch();
        // Set after Launch has wiped the preferences and before the Subjects scene loads, so
        // start-up reads this value.
        PreviewLabs.PlayerPrefs.SubjectPreference = savedSubject;
        Game.Do("ControlManager Subjects");
        // A full buffer of three marks the end of the start-up chain; Until gives it up to 500
        // waits of 0.02 seconds each.
        Game.Until(() => QuestionList.buffer.Count == 3);
        Assert.False(Game.Find("indicator").activeSelf);
        return QuestionManager.GetInstance();
    }

    static string[] Cells() => Game.Find("scrollPanel").GetComponentsInChildren<Toggle>().Select(t => t.name + (t.isOn ? " [x]" : " [ ]")).ToArray();

    [Theory]
    [InlineData("", "Maths", "Counting", "How many legs has a cat?")]
    [InlineData("English", "English", "Letters", "Which letter comes first?")]
    public void StartUpKeepsOrTakesTheDefaultSubjectAndTopicAndFetchesItsQuestions(string saved, string subject, string topic, string question)
    {
        OpenQuiz(saved);
        Assert.Equal((subject, topic), (PreviewLabs.PlayerPrefs.SubjectPreference, PreviewLabs.PlayerPrefs.TopicPreference));
        Assert.Contains(question, QuestionList.buffer.Select(q => q.getQuestion()));
    }

    [Fact]
    public void ChoicePanelShowsSubjectsOrTopicsWithTheSavedOneCheckedAndNothingChangesOffline()
    {
        OpenQuiz();
        // The saved index 1 checks the second cell, English.
        PlayerPrefs.SetInt("SelectedSubject", 1);
        Game.Do("subjectPanel SetActive true", "QuestionManager SetMode 0", "QuestionManager FetchSubject");
        Assert.Equal(new[] { "Maths [ ]", "English [x]" }, Cells());
        Game.Do("QuestionManager SetMode 1", "QuestionManager FetchTopic");
        Assert.Equal(new[] { "Counting [x]", "Shapes [ ]" }, Cells());
        // A saved index just past the last topic, as a subject with more topics leaves it, checks the first.
        PlayerPrefs.SetInt("SelectedTopic", 2);
        Game.Do("QuestionManager FetchTopic");
        Assert.Equal(new[] { "Counting [x]", "Shapes [ ]" }, Cells());
        // Offline, FetchSubject leaves the topic cells as they were.
        Application.internetReachability = NetworkReachability.NotReachable;
        Game.Do("QuestionManager SetMode 0", "QuestionManager FetchSubject");
        Assert.Equal(new[] { "Counting [x]", "Shapes [ ]" }, Cells());
    }

    [Fact]
    public void ChoosingSavesTheChoiceFetchesAgainAndDrawsNoQuestionUntilTheAnswer()
    {
        QuestionManager quiz = OpenQuiz();
        Game.Do("subjectPanel SetActive true", "QuestionManager SetMode 0", "QuestionManager FetchSubject", "toggle English");
        // Called with no frame between them, so no answer can come in before the checks.
        quiz.BackToChoicePanel();
        quiz.showQuestionPanel();
        Assert.Equal("English", PreviewLabs.PlayerPrefs.SubjectPreference);
        Assert.False(Game.Find("subjectPanel").activeSelf);
        // No question is shown before the refetch for English has been answered.
        Assert.False(Game.Find("questionPanel").activeSelf);

        // The topic list was emptied for the new subject, so FetchTopic fetches it again and then fills the cells.
        Game.Find("subjectPanel").SetActive(true);
        quiz.SetMode(1);
        quiz.FetchTopic();
        // The cells are empty right after FetchTopic because the refetch is still pending.
        Assert.Empty(Cells());
        Game.Until(() => Cells().Length == 2);
        Assert.Equal(new[] { "Letters [x]", "Animals [ ]" }, Cells());
        // The old subject's topic is not kept: the new subject's first topic and its questions are.
        Game.Until(() => PreviewLabs.PlayerPrefs.TopicPreference == "Letters" && QuestionList.buffer.Any(q => q.getQuestion() == "Which letter comes first?"));

        Game.Do("toggle Animals", "QuestionManager BackToChoicePanel");
        // The saved topic index is Animals' position in the list, 1.
        Assert.Equal(("Animals", 1), (PreviewLabs.PlayerPrefs.TopicPreference, PlayerPrefs.GetInt("SelectedTopic")));
        Game.Until(() => QuestionList.buffer.Any(q => q.getQuestion() == "Which animal can fly?"));
        Game.Do("QuestionManager showQuestionPanel");
        Assert.True(Game.Find("questionPanel").activeSelf);
    }

    [Fact]
    public void TheIndicatorShowsWhileAQueryIsPendingAnErrorAnswerEndsTheWaitAndWithNoToggleOnThePanelStays()
    {
        OpenQuiz();
        // Mode 2 fetches nothing, so only the failing query can end the wait.
        Game.Do("subjectPanel SetActive true", "QuestionManager SetMode 0", "QuestionManager FetchSubject", "QuestionManager SetMode 2", "QuestionManager BackToChoicePanel", "QuestionManager showQuestionPanel");
        // The wait opened by the choice keeps the question panel hidden.
        Assert.False(Game.Find("questionPanel").activeSelf);
        // The host is reached through the proxy that Game sets to the loopback QuizServer, and the
        // unknown query answers with an error.
        NetworkDataManager.GetInstance().FetchData("http://database.quizserver.example/no_such_query", NetworkQuery.FETCH_QUESTION, false);
        // The indicator shows as soon as the query is sent, before any frame runs.
        Assert.True(Game.Find("indicator").activeSelf);
        Game.Until(() => !Game.Find("indicator").activeSelf);
        Game.Do("QuestionManager showQuestionPanel");
        Assert.True(Game.Find("questionPanel").activeSelf);

        Game.Do("subjectPanel SetActive true");
        // With no toggle on, BackToChoicePanel keeps the subject panel open instead of closing it.
        Game.Find("Maths").GetComponent<Toggle>().isOn = false;
        Game.Do("QuestionManager BackToChoicePanel");
        Assert.True(Game.Find("subjectPanel").activeSelf);

        // An answer with no questions ends the wait too.
        NetworkDataManager.GetInstance().FetchData("http://database.quizserver.example/get_kids_questions_by_topic?topicid=Colours", NetworkQuery.FETCH_QUESTION, false);
        Game.Until(() => !Game.Find("indicator").activeSelf);
        // The Colours topic has no questions, so the buffer ends empty.
        Assert.Empty(QuestionList.buffer);
    }

    [Fact]
    public void AskingShowsARandomQuestionWithItsFourShuffledAnswersAndTakesItOut()
    {
        OpenQuiz();
        // Copied first, since drawing removes the asked question from the buffer.
        Question[] before = QuestionList.buffer.ToArray();
        Game.Do("QuestionManager showQuestionPanel");
        // Single fails unless exactly one of the buffered questions has the text that is shown.
        Question asked = before.Single(q => q.getQuestion() == Game.Find("questionText").GetComponent<Text>().text);
        // The labels ans1 to ans4 must show getAnswers in the same order, and the four must be
        // distinct and include the correct one.
        Assert.Equal(asked.getAnswers(), Enumerable.Range(1, 4).Select(i => Game.Find("ans" + i).GetComponent<Text>().text));
        Assert.Equal(4, asked.getAnswers().Distinct().Count());
        Assert.Contains(asked.getCorrectAnswer(), asked.getAnswers());
        Assert.DoesNotContain(asked, QuestionList.buffer);
        Game.Do("QuestionManager getQuestions");
        Assert.Single(QuestionList.buffer);

        // Once all are served, no question is drawn and the last one stays.
        Game.Do("QuestionManager showQuestionPanel");
        string last = Game.Find("questionText").GetComponent<Text>().text;
        QuestionManager.GetInstance().showQuestionPanel();
        Assert.Equal(last, Game.Find("questionText").GetComponent<Text>().text);
    }

    [Theory]
    [InlineData(true, "correctPanel", "inCorrectPanel")]
    [InlineData(false, "inCorrectPanel", "correctPanel")]
    public void AnsweringShowsTheCorrectOrTheIncorrectPanel(bool pickCorrect, string shown, string hidden)
    {
        OpenQuiz();
        Game.Do("QuestionManager showQuestionPanel");
        // The answers are distinct, so exactly one label matches QuestionManager.correct; First
        // takes that label, or the first of the other labels.
        string answer = Enumerable.Range(1, 4).Select(i => "ans" + i).First(a => (Game.Find(a).GetComponent<Text>().text == QuestionManager.correct) == pickCorrect);
        Game.Do("QuestionManager checkAnswer " + answer);
        Assert.True(Game.Find(shown).activeSelf);
        Assert.False(Game.Find(hidden).activeSelf);
        // Either way the question panel is closed.
        Assert.False(Game.Find("questionPanel").activeSelf);
    }
}
