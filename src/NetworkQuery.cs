/// <summary>
/// The three queries whose answers listeners tell apart.
/// </summary>
public enum NetworkQuery {
    FETCH_SUBJECT,
    FETCH_TOPIC,
    FETCH_QUESTION
}
