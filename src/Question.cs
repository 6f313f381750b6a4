/*
 * Holds one question, its answers and the correct answer's text behind getters. The answers list
 * is held by reference, not copied.
 */
using System.Collections.Generic;

public class Question {
    private string question;
    private List<string> answers;
    private string correctAnswer;

    public Question(string question, List<string> answers, string correctAnswer)
    {
        this.question = question;
        this.answers = answers;
        this.correctAnswer = correctAnswer;
    }

    public string getQuestion()
    {
        return question;
    }

    public List<string> getAnswers()
    {
        return answers;
    }

    public string getCorrectAnswer()
    {
        return correctAnswer;
    }
}
