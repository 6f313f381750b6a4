// Stand-in for the game's quiz server (database.quizserver.example), which can't be had here. Bound to
// 127.0.0.1, it answers the three queries that QuestionManager sends, each from quiz.json beside it:
// subjects, each subject's topics, each topic's questions. The game reaches it through http_proxy.
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

public static class QuizServer
{
    public static WebApplication Start(string url)
    {
        JsonObject subjects = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "quiz.json"))).AsObject();
        WebApplicationBuilder builder = WebApplication.CreateBuilder();
        builder.Logging.ClearProviders();
        WebApplication app = builder.Build();
        app.MapGet("/get_kids_subjects", () => new JsonObject { ["subjects"] = Names(subjects) });
        app.MapGet("/get_kids_topic", (string subjid) => new JsonObject { ["topics"] = Names(subjects[subjid] as JsonObject) });
        app.MapGet("/get_kids_questions_by_topic", (string topicid) => new JsonObject
        {
            ["questions"] = subjects.Select(subject => subject.Value[topicid]).FirstOrDefault(topic => topic != null)?.DeepClone() ?? new JsonArray()
        });
        app.Urls.Add(url);
        app.Start();
        return app;
    }

    static JsonArray Names(JsonObject names)
    {
        return new JsonArray((names ?? new JsonObject()).Select(name => JsonValue.Create(name.Key)).ToArray<JsonNode>());
    }

    public static void Main(string[] args)
    {
        Start(args.Length > 0 ? args[0] : "http://127.0.0.1:5080").WaitForShutdown();
    }
}
